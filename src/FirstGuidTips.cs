/*
 * Guide panel that types out its message and then a continue prompt, and on click passes its own
 * GameObject to the stored callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FirstGuidTips : MonoBehaviour {
    public Text GuidText;
    public Text ContinueText;

    private CloseCallBack _CloseCallBack;
    private bool CanClick;
    public GameObject ContinueImg;
    /// <summary>
    /// Clicks wait, each time the panel is enabled, until its text and prompt have typed in.
    /// </summary>
    private void OnEnable()
    {
        CanClick = false;
    }
    public void SetInfo(string guidtext, CloseCallBack callback) {
        GuidText.text = "";
        ContinueText.text = "";
        ContinueImg.SetActive(false);
        _CloseCallBack = callback;
        string continuePrompt = "点击继续";
        // Typing takes 0.1 s per character, so 20 characters take 2 s; the prompt starts typing
        // only after the message finishes.
        GuidText.DOText(guidtext, guidtext.Length * 0.1f).SetEase(Ease.OutQuad).onComplete = () =>
        {
            ContinueText.DOText(continuePrompt, continuePrompt.Length * 0.1f).SetEase(Ease.OutQuad).onComplete = () =>
            {
                ContinueImg.SetActive(true);
                CanClick = true;
            };
        };
    }

    public void CloseBtn() {
        // Clicks are ignored until the prompt has finished typing.
        if (!CanClick) {
            return;
        }
        if (_CloseCallBack != null)
            _CloseCallBack(this.gameObject);
    }
}
