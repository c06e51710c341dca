/*
 * A Button that, while pressed, reports each frame through OnPressDelegate how far the first touch
 * moved; pointer down starts the tracking and pointer up stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PressButton : Button
{
    public OnPress OnPressDelegate;
    private bool IsDown;
    private Vector2 dir;
    private Vector2 NowPoint;

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        IsDown = true;
        NowPoint = Input.GetTouch(0).position;
    }

    // 按住时每帧回调手指相对上一帧的位移
    void Update()
    {
        if (IsDown)
        {
            Vector2 touchPos = Input.GetTouch(0).position;
            // The delta is previous minus current, so a finger moving 10 pixels right reports
            // (-10, 0).
            OnPressDelegate.Invoke(NowPoint - touchPos);
            NowPoint = Input.GetTouch(0).position;
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        IsDown = false;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        // IsDown is not cleared here, so tracking continues until release.
        base.OnPointerExit(eventData);
    }
}
