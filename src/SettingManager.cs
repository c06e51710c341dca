/*
 * Drives three on/off switches on the settings panel, for vibration, background music and sound
 * effects, each backed by a flag on the GlobaldataManager singleton. Start wires the click
 * handlers, then _Init snaps each switch's "point" knob and sprite to match the stored flag. A
 * click disables its button, flips the flag at once and slides the knob over 0.1 seconds. The
 * tween's completion re-enables the button and swaps the sprite, so a second click cannot land
 * mid-slide.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingManager : UIModule
{
    public Button shakeBtn;  //震动
    public Button musicBtn;  //背景音乐
    public Button volumeBtn; //音效
    public Sprite btnClose;
    public Sprite btnOpen;

    // Use this for initialization
    void Start()
    {
        shakeBtn.onClick.AddListener(_OnShakeBtnClick);
        musicBtn.onClick.AddListener(_OnMusicBtnClick);
        volumeBtn.onClick.AddListener(_OnVolumeBtnClick);
        _Init();
    }

    /// <summary>
    /// A zero duration makes DOLocalMoveX jump straight to its end, so the panel opens already
    /// showing the saved state; +40 is the on position and -40 the off position.
    /// </summary>
    void _Init()
    {
        if (Singleton<GlobaldataManager>.Instance.isVibrate)
        {
            shakeBtn.GetComponent<Image>().sprite = btnOpen;
            shakeBtn.transform.Find("point").DOLocalMoveX(40, 0);
            Singleton<GlobaldataManager>.Instance.isVibrate = true;
        }
        else
        {
            shakeBtn.GetComponent<Image>().sprite = btnClose;
            shakeBtn.transform.Find("point").DOLocalMoveX(-40, 0);
            Singleton<GlobaldataManager>.Instance.isVibrate = false;
        }

        if (Singleton<GlobaldataManager>.Instance.isPlayBGM)
        {
            musicBtn.GetComponent<Image>().sprite = btnOpen;
            musicBtn.transform.Find("point").DOLocalMoveX(40, 0);
            Singleton<GlobaldataManager>.Instance.isPlayBGM = true;
        }
        else
        {
            musicBtn.GetComponent<Image>().sprite = btnClose;
            musicBtn.transform.Find("point").DOLocalMoveX(-40, 0);
            Singleton<GlobaldataManager>.Instance.isPlayBGM = false;
        }

        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            volumeBtn.GetComponent<Image>().sprite = btnOpen;
            volumeBtn.transform.Find("point").DOLocalMoveX(40, 0);
            Singleton<GlobaldataManager>.Instance.isPlaySound = true;
        }
        else
        {
            volumeBtn.GetComponent<Image>().sprite = btnClose;
            volumeBtn.transform.Find("point").DOLocalMoveX(-40, 0);
            Singleton<GlobaldataManager>.Instance.isPlaySound = false;
        }
    }

    /// <summary>
    /// The flag changes immediately, but the sprite changes only when the tween finishes, so for
    /// 0.1 seconds the knob is moving while the old sprite still shows.
    /// </summary>
    void _SetShake(bool b)
    {
        if (b)
        {
            // onComplete is assigned rather than added, so this delegate is the tween's only
            // completion callback.
            shakeBtn.transform.Find("point").DOLocalMoveX(40, 0.1f).onComplete = delegate ()
            {
                shakeBtn.enabled = true;
                shakeBtn.GetComponent<Image>().sprite = btnOpen;
            };
            Singleton<GlobaldataManager>.Instance.isVibrate = true;
        }
        else
        {
            shakeBtn.transform.Find("point").DOLocalMoveX(-40, 0.1f).onComplete = delegate ()
            {
                shakeBtn.enabled = true;
                shakeBtn.GetComponent<Image>().sprite = btnClose;
            };
            Singleton<GlobaldataManager>.Instance.isVibrate = false;
        }
    }

    /// <summary>
    /// The click sound is checked against the sound-effects flag before anything changes. Turning
    /// vibration on calls Handheld.Vibrate once as a test buzz; turning it off does not.
    /// </summary>
    void _OnShakeBtnClick()
    {
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
        }

        // Stays disabled until the onComplete delegate set in _SetShake runs.
        shakeBtn.enabled = false;
        if (Singleton<GlobaldataManager>.Instance.isVibrate)
        {
            _SetShake(false);
        }
        else
        {
            Handheld.Vibrate();
            _SetShake(true);
        }
    }

    /// <summary>
    /// Besides animating the switch, turning music on starts bgm1 through SoundManager and turning
    /// it off calls ResetBGSound, so the flag and the playing track change together.
    /// </summary>
    void _SetMusic(bool b)
    {
        if (b)
        {
            musicBtn.transform.Find("point").DOLocalMoveX(40, 0.1f).onComplete = delegate ()
            {
                musicBtn.enabled = true;
                musicBtn.GetComponent<Image>().sprite = btnOpen;
            };
            Singleton<GlobaldataManager>.Instance.isPlayBGM = true;
            SoundManager.Instance.PlayBGSound(SoundManager.BGSound.bgm1, true);
        }
        else
        {
            musicBtn.transform.Find("point").DOLocalMoveX(-40, 0.1f).onComplete = delegate ()
            {
                musicBtn.enabled = true;
                musicBtn.GetComponent<Image>().sprite = btnClose;
            };
            Singleton<GlobaldataManager>.Instance.isPlayBGM = false;
            SoundManager.Instance.ResetBGSound();
        }
    }

    void _OnMusicBtnClick()
    {
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
        }
        musicBtn.enabled = false;
        if (Singleton<GlobaldataManager>.Instance.isPlayBGM)
        {

            _SetMusic(false);
        }
        else
        {

            _SetMusic(true);
        }
    }

    /// <summary>
    /// Only the flag and the switch change here; no sound is started or stopped, and other callers
    /// read isPlaySound to decide whether to play effects.
    /// </summary>
    void _SetSound(bool b)
    {
        if (b)
        {
            volumeBtn.transform.Find("point").DOLocalMoveX(40, 0.1f).onComplete = delegate ()
            {
                volumeBtn.enabled = true;
                volumeBtn.GetComponent<Image>().sprite = btnOpen;
            };
            Singleton<GlobaldataManager>.Instance.isPlaySound = true;
        }
        else
        {
            volumeBtn.transform.Find("point").DOLocalMoveX(-40, 0.1f).onComplete = delegate ()
            {
                volumeBtn.enabled = true;
                volumeBtn.GetComponent<Image>().sprite = btnClose;
            };
            Singleton<GlobaldataManager>.Instance.isPlaySound = false;
        }
    }

    /// <summary>
    /// The flag is flipped before the click check, so the click sound plays only when effects were
    /// just turned on: off to on plays it, on to off is silent.
    /// </summary>
    void _OnVolumeBtnClick()
    {
        volumeBtn.enabled = false;
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            _SetSound(false);
        }
        else
        {
            _SetSound(true);
        }
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
        }

    }
}
