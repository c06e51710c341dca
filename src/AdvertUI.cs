using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle's ad tip: checks the connection before a rewarded video is asked for and, without
/// one, shows "广告加载中..." for a second.
/// </summary>
public class AdvertUI : MonoSingleton_OnlyGM<AdvertUI>
{
    public Text tipsText;

    public bool CheckNet()
    {
        if (CheckInternet.isConnetInternet())
        {
            return true;
        }
        tipsText.text = "广告加载中...";
        tipsText.gameObject.SetActive(true);
        CancelInvoke("HideTips");
        Invoke("HideTips", 1f);
        return false;
    }

    void HideTips()
    {
        tipsText.gameObject.SetActive(false);
    }
}
