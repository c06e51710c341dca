/*
 * Settings popup with three toggles backed by the GlobaldataManager flags isVibrate, isPlayBGM and
 * isPlaySound. On Start, _Init makes each button's sprite and label match its stored flag. Each
 * click handler reads its flag and passes the opposite to a _Set method, which updates sprite,
 * label and flag together. The vibration button uses the btnOpen_1/btnClose_1 pair, while the
 * other two share btnOpen/btnClose.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : PopupManager {
  public Button shakeBtn;
  public Button musicBtn;
  public Button volumeBtn;

  public Sprite btnClose;
  public Sprite btnOpen;
  public Sprite btnClose_1;
  public Sprite btnOpen_1;

  public string openText = "开启";
  public string closeText = "关闭";

  public GameObject refitGmBtn;
  public GameObject GmBtn;

  bool isOpenGm = false;

  void Start() {
    shakeBtn.onClick.AddListener(_OnShakeBtnClick);
    musicBtn.onClick.AddListener(_OnMusicBtnClick);
    volumeBtn.onClick.AddListener(_OnVolumeBtnClick);

    _Init();
  }

  /// <summary>
  /// Only sprites and labels follow the flags here; no music is started or stopped, unlike a click
  /// through _SetMusic.
  /// </summary>
  void _Init() {
    if (Singleton<GlobaldataManager>.Instance.isVibrate) {
      shakeBtn.GetComponent<Image>().sprite = btnOpen_1;
      shakeBtn.GetComponentInChildren<Text>().text = openText;
      Singleton<GlobaldataManager>.Instance.isVibrate = true;
    } else {
      shakeBtn.GetComponent<Image>().sprite = btnClose_1;
      shakeBtn.GetComponentInChildren<Text>().text = closeText;
      Singleton<GlobaldataManager>.Instance.isVibrate = false;
    }

    if (Singleton<GlobaldataManager>.Instance.isPlayBGM) {
      musicBtn.GetComponent<Image>().sprite = btnOpen;
      musicBtn.GetComponentInChildren<Text>().text = openText;
      Singleton<GlobaldataManager>.Instance.isPlayBGM = true;
    } else {
      musicBtn.GetComponent<Image>().sprite = btnClose;
      musicBtn.GetComponentInChildren<Text>().text = closeText;
      Singleton<GlobaldataManager>.Instance.isPlayBGM = false;
    }

    if (Singleton<GlobaldataManager>.Instance.isPlaySound) {
      volumeBtn.GetComponent<Image>().sprite = btnOpen;
      volumeBtn.GetComponentInChildren<Text>().text = openText;
      Singleton<GlobaldataManager>.Instance.isPlaySound = true;
    } else {
      volumeBtn.GetComponent<Image>().sprite = btnClose;
      volumeBtn.GetComponentInChildren<Text>().text = closeText;
      Singleton<GlobaldataManager>.Instance.isPlaySound = false;
    }
  }

  void _SetShake(bool b) {
    if (b) {
      shakeBtn.GetComponent<Image>().sprite = btnOpen_1;
      shakeBtn.GetComponentInChildren<Text>().text = openText;
      Singleton<GlobaldataManager>.Instance.isVibrate = true;
    } else {
      shakeBtn.GetComponent<Image>().sprite = btnClose_1;
      shakeBtn.GetComponentInChildren<Text>().text = closeText;
      Singleton<GlobaldataManager>.Instance.isVibrate = false;
    }
  }

  /// <summary>
  /// The click sound depends only on isPlaySound. Turning vibration on vibrates the device once,
  /// and turning it off does not.
  /// </summary>
  void _OnShakeBtnClick() {
    if (Singleton<GlobaldataManager>.Instance.isPlaySound) {
      SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
    }

    if (Singleton<GlobaldataManager>.Instance.isVibrate) {
      _SetShake(false);
    } else {
      Handheld.Vibrate();
      _SetShake(true);
    }
  }

  /// <summary>
  /// Turning music on also calls PlayBGSound with bgm1, and turning it off calls ResetBGSound.
  /// </summary>
  void _SetMusic(bool b) {
    if (b) {
      musicBtn.GetComponent<Image>().sprite = btnOpen;
      musicBtn.GetComponentInChildren<Text>().text = openText;
      Singleton<GlobaldataManager>.Instance.isPlayBGM = true;
      SoundManager.Instance.PlayBGSound(SoundManager.BGSound.bgm1, true);
    } else {
      musicBtn.GetComponent<Image>().sprite = btnClose;
      musicBtn.GetComponentInChildren<Text>().text = closeText;
      Singleton<GlobaldataManager>.Instance.isPlayBGM = false;
      SoundManager.Instance.ResetBGSound();
    }
  }

  void _OnMusicBtnClick() {
    if (Singleton<GlobaldataManager>.Instance.isPlaySound) {
      SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
    }

    if (Singleton<GlobaldataManager>.Instance.isPlayBGM) {
      _SetMusic(false);
    } else {
      _SetMusic(true);
    }
  }

  void _SetSound(bool b) {
    if (b) {
      volumeBtn.GetComponent<Image>().sprite = btnOpen;
      volumeBtn.GetComponentInChildren<Text>().text = openText;
      Singleton<GlobaldataManager>.Instance.isPlaySound = true;
    } else {
      volumeBtn.GetComponent<Image>().sprite = btnClose;
      volumeBtn.GetComponentInChildren<Text>().text = closeText;
      Singleton<GlobaldataManager>.Instance.isPlaySound = false;
    }
  }

  /// <summary>
  /// The sound flag is checked again after toggling, so switching sound on plays the click and
  /// switching it off stays silent.
  /// </summary>
  void _OnVolumeBtnClick() {
    if (Singleton<GlobaldataManager>.Instance.isPlaySound) {
      _SetSound(false);
    } else {
      _SetSound(true);
    }

    if (Singleton<GlobaldataManager>.Instance.isPlaySound) {
      SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
    }
  }

  /// <summary>
  /// Shows or hides GmBtn and refitGmBtn together; isOpenGm starts false, so the first call shows
  /// them.
  /// </summary>
  public void OnOpenGmClick() {
    isOpenGm = !isOpenGm;
    GmBtn.SetActive(isOpenGm);
    refitGmBtn.SetActive(isOpenGm);
  }
}
