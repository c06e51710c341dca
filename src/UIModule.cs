/*
 * Base panel that hides itself when its close button is pressed; Hide restores the main screen,
 * its player and coin text before deactivating. Subclasses overriding Awake must call base.Awake
 * to keep the button wired.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIModule : MonoBehaviour
{
    public Button closeBtn;

    public virtual void Awake()
    {
        closeBtn.onClick.AddListener(_OnCloseBtnClick);
    }

    private void _OnCloseBtnClick()
    {
        Hide();
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        }
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        MonoSingleton_OnlyGM<MyGameManager>.Instance.mainMgr.Show();
        MonoSingleton_OnlyGM<MyGameManager>.Instance.mainMgr.ShowPlayer();
        MonoSingleton_OnlyGM<MyGameManager>.Instance.mainMgr.SetCoinTxt();
        gameObject.SetActive(false);
    }
}
