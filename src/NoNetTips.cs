/*
 * Shows a no-network notice at full opacity, then through Scheduler fades the text and image out
 * over one second and deactivates the notice.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 没联网提示脚本
/// </summary>
public class NoNetTips : MonoBehaviour
{
    public Image img;
    public Text txt;

    /// <summary>
    /// 显示提示
    /// </summary>
    public void ShowNoNetTips()
    {
        // Calls made while the notice is showing are ignored.
        if (gameObject.activeSelf)
        {
            return;
        }
        gameObject.SetActive(true);
        txt.DOFade(1, 0f);
        img.DOFade(1, 0f);

        Scheduler.Instance.RunOnce(delegate()
        {
            txt.DOFade(0, 1f);
            img.DOFade(0, 1f).onComplete = delegate ()
            {
                gameObject.SetActive(false);
            };
        },1);
    }
}
