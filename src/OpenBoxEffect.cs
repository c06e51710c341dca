/*
 * Plays the box-opening reward sequence over the shop. Show hides the shop, resets the prize slots
 * and picks the Spine skeleton for the box index, then plays its drop animation after 0.2 s. From
 * there the skeleton's Complete event drives a chain of handlers, each removing itself and, up to
 * the last, adding the next. The drop ends in a static pose, then three opening animations each
 * fly the card to one of prizes 0 to 2 and reveal it. The last step shows the close and repeat
 * buttons and schedules Hide after 5 s, with state, _effectBoxBtn and curBoxIndex carrying one run
 * from Show to that end.
 */
using System.Collections.Generic;
using DG.Tweening;

using Spine;

using Spine.Unity;

using UnityEngine;

using UnityEngine.UI;

using Util;

public class OpenBoxEffect : MonoBehaviour {
  public GameObject topObjects;

  public GameObject effect_open;
  public GameObject effect_end;

  /// <summary>
  /// Indexed by box index, so it needs an entry for every index passed to Show, and each entry
  /// needs a Button component.
  /// </summary>
  public SkeletonGraphic[] skeletonGraphics;

  public Transform[] prizes;

  public Transform flyCard;
  public Text coinText;

  public Text      propNum_1;
  public Text      propNum_2;
  public Image     propImg_1;
  public Image     propImg_2;
  public Image     propFrame_1;
  public Image     propFrame_2;
  public Sprite[]  frameSprs;
  public Sprite[]  fillBarSprs;
  /// <summary>
  /// Hold the box chosen by the latest Show; every Complete handler adds and removes itself on this
  /// state.
  /// </summary>
  SkeletonGraphic  _curSkeletonGraphic;
  Spine.AnimationState state;

  Button _effectBoxBtn;

  public static OpenBoxEffect Instance;

  /// <summary>
  /// The object is deactivated right after Instance is set, so the effect stays hidden until Show;
  /// button listeners are wired only here.
  /// </summary>
  void Awake() {
    Instance = this;
    gameObject.SetActive(false);
    closeBtn.onClick.AddListener(Hide);
    againBtn.onClick.AddListener(_OnAgainBtnClick);
    againBtn_1.onClick.AddListener(_OnAgainBtnClick_1);
  }

  /// <summary>
  /// Index 0 to 3 maps to a base of 5, 10, 30 or 60, and any other index to 0; the base goes
  /// through ShopPage.GetCoin, so index 2 shows and reports GetCoin(30).
  /// </summary>
  public void SetCoinText(int index) {
    int baseCoin = 0;
    switch (index) {
      case 0:
        baseCoin = 5;

        break;
      case 1:
        baseCoin = 10;

        break;
      case 2:
        baseCoin = 30;

        break;
      case 3:
        baseCoin = 60;

        break;
    }

    coinText.text = "x" + ExchangeNumber.GetCoinNum_RestOneSmallNum(ShopPage.Instance.GetCoin(baseCoin).ToString());
    JuLiangUN.Instance.SendGetCoins("coin", "kaibaoxiang_" + index, ShopPage.Instance.GetCoin(baseCoin).ToString());
  }

  /// <summary>
  /// Takes name, rarity, owned and required counts from _GetPropNum in that order. Owning 3 of 10
  /// fills 0.3 with fillBarSprs[0], and at or past the requirement the bar is full with
  /// fillBarSprs[1]. A requirement of 0 always lands in the full branch, so it never divides by
  /// zero.
  /// </summary>
  public void SetPropInfo_1(int id) {
    var info     = _GetPropNum(id);
    var name     = (string)info[0];
    var rarity   = (int)info[1];
    var propNum  = (int)info[2];
    var totalNum = (int)info[3];
    name_1.text = name;
    name_1.color = PartRarity.GetRarityColor(rarity);
    progress_1.text = propNum + "/" + totalNum;

    if (propNum >= totalNum) {
      fillbar_1.fillAmount = 1f;
      fillbar_1.sprite = fillBarSprs[1];
    } else {
      fillbar_1.fillAmount = (float)propNum / totalNum;
      fillbar_1.sprite = fillBarSprs[0];
    }
  }

  public void SetPropInfo_2(int id) {
    var info     = _GetPropNum(id);
    var name     = (string)info[0];
    var rarity   = (int)info[1];
    var propNum  = (int)info[2];
    var totalNum = (int)info[3];
    name_2.text = name;
    name_2.color = PartRarity.GetRarityColor(rarity);
    progress_2.text = propNum + "/" + totalNum;

    if (propNum >= totalNum) {
      fillbar_2.fillAmount = 1f;
      fillbar_2.sprite = fillBarSprs[1];
    } else {
      fillbar_2.fillAmount = (float)propNum / totalNum;
      fillbar_2.sprite = fillBarSprs[0];
    }
  }

  /// <summary>
  /// Expects ls as [id1, count1, id2, count2]. Frame index 3 turns on the super effect instead of
  /// the normal one, and the xN count shows only for frame index 0.
  /// </summary>
  public void SetProps(List<int> ls) {
    propFrame_1.sprite = frameSprs[_GetFrameIndex(ls[0])];
    propImg_1.sprite = Singleton<CarComponentManager>.Instance.GetPartSpriteRes(ls[0]);
    propImg_1.SetNativeSize();
    propNum_1.text = "x" + ls[1];

    propFrame_2.sprite = frameSprs[_GetFrameIndex(ls[2])];
    propImg_2.sprite = Singleton<CarComponentManager>.Instance.GetPartSpriteRes(ls[2]);
    propImg_2.SetNativeSize();
    propNum_2.text = "x" + ls[3];

    SetPropInfo_1(ls[0]);
    SetPropInfo_2(ls[2]);

    if (_GetFrameIndex(ls[0]) == 3) {
      effect_normal_1.SetActive(false);
      effect_super_1.SetActive(true);
    } else {
      effect_normal_1.SetActive(true);
      effect_super_1.SetActive(false);
    }

    if (_GetFrameIndex(ls[2]) == 3) {
      effect_normal_2.SetActive(false);
      effect_super_2.SetActive(true);
    } else {
      effect_normal_2.SetActive(true);
      effect_super_2.SetActive(false);
    }

    propNum_1.gameObject.SetActive(_GetFrameIndex(ls[0]) == 0);
    propNum_2.gameObject.SetActive(_GetFrameIndex(ls[2]) == 0);
  }

  public GameObject effect_upgrade_1;
  public GameObject effect_upgrade_2;

  public Text       progress_1;
  public Text       progress_2;
  public Text       name_1;
  public Text       name_2;
  public Image      fillbar_1;
  public Image      fillbar_2;
  public Button     closeBtn;
  public Button     againBtn;
  public Button     againBtn_1;
  public GameObject effect_normal_1;
  public GameObject effect_normal_2;
  public GameObject effect_super_1;
  public GameObject effect_super_2;
  int        curBoxIndex;
  bool       _isShowAgainBtn;

  /// <summary>
  /// _ShowBox activates the chosen skeleton, which is then deactivated at once, so it first appears
  /// when the delayed drop starts.
  /// </summary>
  public void Show(int index, bool canGetAgain = true) {
    ShopPage.Instance.gameObject.SetActive(false);
    topObjects.SetActive(false);
    closeBtn.gameObject.SetActive(false);
    againBtn.gameObject.SetActive(false);
    againBtn_1.gameObject.SetActive(false);

    curBoxIndex = index;
    _isShowAgainBtn = canGetAgain;

    gameObject.SetActive(true);

    SetCoinText(index);

    _Reset();

    _ShowBox(index);

    var curSkeletonGraphic = skeletonGraphics[index];
    _curSkeletonGraphic = curSkeletonGraphic;
    _curSkeletonGraphic.gameObject.SetActive(false);
    _effectBoxBtn = curSkeletonGraphic.GetComponent<Button>();
    // The same Button is reused whenever this index is shown, hence the clearing. A tap detaches
    // the static-pose handler and jumps straight to opening, so the box can be opened during the
    // drop.
    _effectBoxBtn.onClick.RemoveAllListeners();

    _effectBoxBtn.onClick.AddListener(()=>{
      state.Complete -= State_Complete_BtnClick;

      _OnBoxClick(new TrackEntry());
    });

    // Resets events, pose and tracks so nothing from an earlier run plays before the drop is
    // queued.
    _curSkeletonGraphic.AnimationState.ClearListenerNotifications();

    state = _curSkeletonGraphic.AnimationState;
    _curSkeletonGraphic.Skeleton.SetToSetupPose();
    state.ClearTracks();

    MonoSingleton<Scheduler>.Instance.RunOnce(()=>{
      SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.boxDrop);

      _curSkeletonGraphic.gameObject.SetActive(true);

      state.SetAnimation(0, "diaoluo", false);

      state.Complete += State_Complete_BtnClick;
    }, 0.2f);
  }

  /// <summary>
  /// Holds the box in a non-looping static pose and hands the next Complete to _OnBoxClick, so the
  /// box also opens on its own without a tap.
  /// </summary>
  void State_Complete_BtnClick(TrackEntry trackEntry) {
    state.ClearTracks();
    state.SetAnimation(0, "static", false).TrackTime = 0f;
    state.Complete -= State_Complete_BtnClick;
    state.Complete += _OnBoxClick;
  }

  /// <summary>
  /// Unscheduling Hide keeps the 5 s auto-close from firing after a manual close; the box button is
  /// re-enabled because _OnBoxClick disables it.
  /// </summary>
  public void Hide() {
    if (Singleton<GlobaldataManager>.Instance.isFirstOpenMain || GuideManager.Instance.curStep == Step.mainStep_1) {
      GuideManager.Instance.ShowMainGuide_2();
    }

    gameObject.SetActive(false);
    _effectBoxBtn.enabled = true;
    ShopPage.Instance.gameObject.SetActive(true);

    topObjects.SetActive(true);

    MonoSingleton<Scheduler>.Instance.Unschedule(Hide);
  }

  /// <summary>
  /// Disables the box button so more taps cannot restart the opening. The zero-length tweens snap
  /// flyCard to the centre at zero scale. 0.6 s later it flies to prizes[0] while growing over 0.3
  /// s, then flattens to flipScale over 0.1 s before the prize appears.
  /// </summary>
  void _OnBoxClick(TrackEntry trackEntry) {
    state.ClearTracks();
    state.SetAnimation(0, "open", false).TrackTime = 0f;
    state.Complete -= _OnBoxClick;
    state.Complete += State_Complete_0;

    _effectBoxBtn.enabled = false;

    flyCard.DOLocalMove(Vector3.zero, 0f);
    flyCard.DOScale(Vector2.zero, 0f);

    MonoSingleton<Scheduler>.Instance.RunOnce(()=>{
      // Turning it off then on restarts the effect even if it is already active.
      effect_open.SetActive(false);
      effect_open.SetActive(true);

      flyCard.DOLocalMove(prizes[0].localPosition, 0.3f);
      SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.cardFly);

      flyCard.DOScale(Vector3.one, 0.3f).onComplete = () => {
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.cardFlip);

        flyCard.DOScale(flipScale, 0.1f).onComplete = () => {
          prizes[0].gameObject.SetActive(true);
          NewGameManager.Instance.SetCoinText();
        };
      };
    }, 0.6f);
  }

  /// <summary>
  /// Same fly and flip as _OnBoxClick but toward prizes[1] after 0.3 s; the end of this animation
  /// calls State_Complete_1.
  /// </summary>
  void State_Complete_0(TrackEntry trackEntry) {
    state.SetAnimation(0, "open2", false).TrackTime = 0f;
    state.Complete -= State_Complete_0;
    state.Complete += State_Complete_1;

    flyCard.DOLocalMove(Vector3.zero, 0f);
    flyCard.DOScale(Vector2.zero, 0f);
    MonoSingleton<Scheduler>.Instance.RunOnce(()=>{
      effect_open.SetActive(false);
      effect_open.SetActive(true);
      flyCard.DOLocalMove(prizes[1].localPosition, 0.3f);

      SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.cardFly);

      flyCard.DOScale(Vector3.one, 0.3f).onComplete = () => {
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.cardFlip);

        flyCard.DOScale(flipScale, 0.1f).onComplete = () => {
          prizes[1].gameObject.SetActive(true);
        };
      };
    }, 0.3f);
  }

  void State_Complete_1(TrackEntry trackEntry) {
    state.SetAnimation(0, "open3", false).TrackTime = 0f;
    state.Complete -= State_Complete_1;
    state.Complete += State_Complete_2;

    flyCard.DOLocalMove(Vector3.zero, 0f);
    flyCard.DOScale(Vector2.zero, 0f);

    MonoSingleton<Scheduler>.Instance.RunOnce(()=>{
      effect_open.SetActive(false);
      effect_open.SetActive(true);
      flyCard.DOLocalMove(prizes[2].localPosition, 0.3f);

      SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.cardFly);

      flyCard.DOScale(Vector3.one, 0.3f).onComplete = () => {
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.cardFlip);

        flyCard.DOScale(flipScale, 0.1f).onComplete = () => {
          prizes[2].gameObject.SetActive(true);
        };
      };
    }, 0.3f);
  }

  /// <summary>
  /// Ends the chain without adding a handler. Box 1 offers againBtn and box 2 offers againBtn_1,
  /// while canGetAgain false hides both whatever the index.
  /// </summary>
  void State_Complete_2(TrackEntry trackEntry) {
    effect_end.SetActive(true);
    state.Complete -= State_Complete_2;
    closeBtn.gameObject.SetActive(true);

    if (curBoxIndex == 1) {
      againBtn.gameObject.SetActive(true);
      againBtn_1.gameObject.SetActive(false);
    } else if (curBoxIndex == 2) {
      againBtn.gameObject.SetActive(false);
      againBtn_1.gameObject.SetActive(true);
    } else {
      againBtn.gameObject.SetActive(false);
      againBtn_1.gameObject.SetActive(false);
    }

    if (!_isShowAgainBtn) {
      againBtn.gameObject.SetActive(_isShowAgainBtn);
      againBtn_1.gameObject.SetActive(_isShowAgainBtn);
    }

    MonoSingleton<Scheduler>.Instance.RunOnce(Hide, 5f);
  }

  void _ShowBox(int index) {
    for (int i = 0; i < skeletonGraphics.Length; i++) {
      if (i == index) {
        skeletonGraphics[i].gameObject.SetActive(true);
      } else {
        skeletonGraphics[i].gameObject.SetActive(false);
      }
    }
  }

  void _Reset() {
    effect_open.SetActive(false);
    effect_end.SetActive(false);
    flyCard.DOScale(Vector2.zero, 0f);

    for (int i = 0; i < prizes.Length; i++) {
      prizes[i].gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Grades a part id by its last four digits: 1 or less gives 0, 2 gives 1, 3 gives 2 and higher
  /// gives 3, so 20003 gives 2 and 10007 gives 3.
  /// </summary>
  int _GetFrameIndex(int num) {
    var index = 0;
    int tmpNum = num % 10000;

    if (tmpNum <= 1) {
      index = 0;
    } else if (tmpNum <= 2) {
      index = 1;
    } else if (tmpNum <= 3) {
      index = 2;
    } else {
      index = 3;
    }

    return index;
  }

  /// <summary>
  /// The type is id / 10000, so 20005 is type 2 and is found in ParsInfos[1]. Types 1 to 3 read
  /// CostChip from their config by rarity and stars, and any other type needs 0. The array order
  /// must match the casts in SetPropInfo_1 and SetPropInfo_2.
  /// </summary>
  object[] _GetPropNum(int id) {
    var partType = id / 10000;
    // 获得 影响已拥有数量的 星数，稀有度
    var currCarPartItem = Singleton<GlobaldataManager>.Instance.ParsInfos[partType - 1].Find(
      i => i.PartID == id);

    var rarity = currCarPartItem.Rarity;
    var starNum = currCarPartItem.StarNum;
    var propNum = currCarPartItem.Num;

    var card = Singleton<GlobaldataManager>.Instance.ParsHandBook[id];
    var name = card.Name;
    int totalNum = 0;

    switch (partType) {
      case 1:
        totalNum = Singleton<GetCarBodyConfig>.Instance.GetConfig(rarity, starNum).CostChip;
        break;

      case 2:
        totalNum = Singleton<GetWeaponConfig>.Instance.GetConfig(rarity, starNum).CostChip;
        break;

      case 3:
        totalNum = Singleton<GetCarWhellConfig>.Instance.GetConfig(rarity, starNum).CostChip;
        break;

      default:
        totalNum = 0;
        break;
    }

    return new object[] { name, rarity, propNum, totalNum };
  }

  /// <summary>
  /// Offline, it only shows a tip. Otherwise its reward-ad callback ignores its arguments, grants
  /// curBoxIndex's prize and replays that box with repeats allowed.
  /// </summary>
  void _OnAgainBtnClick() {
    if (!CheckInternet.isConnetInternet()) {
      ShowTips.Instance.Show("广告加载中...");

      return;
    }

    JuLiangUN.Instance.SendAdShow("jilishipin", "jianglifanbei", "zaikayiciputongbaoxiang");

    AdvertManager.Instance.CreateRewardAd((b, i, s) => {
        Hide();
        ShopPage.Instance.GetPrize(curBoxIndex);

        Show(curBoxIndex);
      }, false, 3);
  }

  /// <summary>
  /// Hide runs in both branches, so too few diamonds returns the player to the shop with a tip;
  /// with 180 or more it grants and replays box 2.
  /// </summary>
  void _OnAgainBtnClick_1() {
    Hide();

    if (Singleton<GlobaldataManager>.Instance.DiamondNum >= 180) {
      ShopPage.Instance.GetPrize(2);
      Singleton<GlobaldataManager>.Instance.DiamondNum -= 180;
      NewGameManager.Instance.SetDiamondText();

      Show(2);

      JuLiangUN.Instance.SendCostCoins("diamond", "zaicigoumaibaoxiang_1", "180");
    } else {
      ShowTips.Instance.Show("钻石不足");
    }
  }

  /// <summary>
  /// Zero width with full height, so scaling the card to it flattens it sideways.
  /// </summary>
  Vector3 flipScale = new Vector3(0f, 1f, 1f);
}
