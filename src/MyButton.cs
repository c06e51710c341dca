/*
 * A UI button that plays a click sound on each click and shrinks to 95% of its starting scale
 * while pressed, restoring the scale on release; both scale changes happen only while
 * interactable.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class MyButton : Button
{
    /// <summary>
    /// Captured in Awake before any press, so shrinking is always relative to the authored scale
    /// and never compounds.
    /// </summary>
    Vector3 _InitScale;
    protected override void Awake()
    {
        _InitScale = transform.localScale;
        onClick.AddListener(() =>
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
        });
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (interactable)
        {
            base.OnPointerUp(eventData);
            transform.localScale = _InitScale;
        }
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (interactable)
        {
            base.OnPointerDown(eventData);
            transform.localScale = _InitScale * 0.95f;
        }
    }
}
