/*
 * Drives the main menu screen: Start wires the buttons, then fills in the rank badge, the star
 * row, the rank-step markers, the upcoming rank prizes, the map button and the super-box
 * countdown. It reads all of these from the GlobaldataManager and EverydayRefreshData singletons.
 * The super-box countdown is a seconds counter derived from SuperBoxStartTime and ticked by
 * Scheduler, and each restart unschedules the previous tick first so only one runs. A rewarded ad
 * either pulls the start time back an hour or, once the counter is zero, grants the box. Starting
 * a game checks and spends stamina, then clears every schedule before loading the Game scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
public class MainPage : MonoSingleton_OnlyGM<MainPage>
{
	public Image rankIcon;
	public Text rankText;
	public Text rankName;
	public Text superBoxBtnText;
	public Text superBoxTimeText;
	public Button superBoxBtn;
	public Button superBoxBtn_1;
	public Button dituBtn;
	public Button startBtn;
	public Material greyMat;
	/// <summary>
	/// Eight names indexed by level / 10, capped at 7 in SetRankInfo, so any level of 70 or more
	/// uses the last entry.
	/// </summary>
	public string[] rankNames = { "青铜", "白银", "黄金", "铂金", "钻石", "星耀", "王者", "至尊" };
	public List<Image> curRankLevelList;
	public List<Sprite> rankIconSpriteList;
	public List<Sprite> dituSpriteList;
	public List<Sprite> prizeSprList;
	public List<Image> starList;
	public LevelPrizeTips prize_0;
	public LevelPrizeTips prize_1;
	public LevelPrizeTips prize_2;
	public DituPopup dPopup;
	public BuyTiliPopup btPopup;
	public GameObject[] redPoints;
	public Transform curLevelTips;
	public Image getBox;
	/// <summary>
	/// Seconds left before the super box can be claimed, where 0 means claimable;
	/// _GetSuperBoxRestTime sets it and _SuperBoxCountDown lowers it.
	/// </summary>
	int _superBoxCountDown;
	int _initY = 65;
	int _heightY = 85;

	[SerializeField]
	GameObject _tiliIcon;
	[SerializeField]
	Transform _starText;
	public GameObject flyBoxMask;
	void Start ()
	{
		startBtn.onClick.AddListener (_OnStartBtnClick);
		superBoxBtn.onClick.AddListener (_OnSuperBoxBtnClick);
		superBoxBtn_1.onClick.AddListener (_OnSuperBoxBtnClick);
		dituBtn.onClick.AddListener (_OnDituBtnClick);
		SetRankLevelItems ();
		SetRankInfo ();
		ShowPrize ();
		SetDitu ();
		SetMainSuperBox ();
		// The stamina icon shows only above level 9, which is the same threshold _OnStartBtnClick
		// uses before charging stamina.
		if (Singleton<GlobaldataManager>.Instance.level > 9) {
			_tiliIcon.SetActive (true);
			_starText.DOLocalMoveY (25.8f, 0);
		} else {
			_tiliIcon.SetActive (false);
			_starText.DOLocalMoveY (0, 0);
		}
	}
	public void SetMainSuperBox ()
	{
		// With no free claims left, the secondary button is hidden; on a new day the one-hour wait
		// restarts from now.
		if (Singleton<EverydayRefreshData>.Instance.FreeMainSuperBoxTime == 0) {
			superBoxBtn_1.gameObject.SetActive (false);
		} else {
			if (Singleton<EverydayRefreshData>.Instance.IsNewDay) {
				superBoxBtn_1.gameObject.SetActive (true);
				Singleton<EverydayRefreshData>.Instance.SuperBoxStartTime = DateTime.Now;
				_GetSuperBoxRestTime ();
				SetSuperBoxTimeText ();
				superBoxBtnText.text = "加速1小时";
				Scheduler.Instance.Unschedule (_SuperBoxCountDown);
				Scheduler.Instance.Run (_SuperBoxCountDown, 0, 1);
			}
		}
		// From level 4 the countdown is recomputed from the stored start time, so it resumes after
		// a scene reload. Unschedule before Run keeps a single tick even when the new-day branch
		// already started one.
		if (Singleton<GlobaldataManager>.Instance.level >= 4) {
			superBoxBtn.transform.parent.gameObject.SetActive (true);
			_GetSuperBoxRestTime ();
			SetSuperBoxTimeText ();
			Scheduler.Instance.Unschedule (_SuperBoxCountDown);
			Scheduler.Instance.Run (_SuperBoxCountDown, 0, 1);
		} else {
			superBoxBtn.transform.parent.gameObject.SetActive (false);
		}

	}
	public void SetRankInfo ()
	{
		// Splits level into tier and step: level 37 gives dan 3 and xing 7, shown as step 8. From
		// level 80 up it pins to tier 7, step 9, because rankNames has only eight entries.
		int dan = Singleton<GlobaldataManager>.Instance.level / 10;
		int xing = Singleton<GlobaldataManager>.Instance.level % 10;
		if (dan > 7) {
			dan = 7;
			xing = 9;
		}
		rankIcon.sprite = rankIconSpriteList [dan];
		rankName.text = rankNames [dan];
		rankText.text = (xing + 1).ToString ();
		SetStarsItem ();
	}
	public void SetSuperBoxTimeText ()
	{
		superBoxTimeText.text = ExchangeNumber.ChangeTimeFormat (_superBoxCountDown);
	}
	public void SetDitu ()
	{
		int num = 0;
		// Counts unlocked maps until the first locked one, then steps back one, leaving the index
		// of the last unlocked map. Example: maps 0 and 1 unlocked, map 2 locked → 1, 2, then 1.
		// If all ten are unlocked, num reaches 10.
		for (int i = 0; i < 10; i++) {
			if (Singleton<GlobaldataManager>.Instance.oldLevel < Singleton<GetDituCfg>.Instance.GetUnlockLevel (i)) {
				num--;
				break;
			} else {
				num++;
			}
		}
		// Capped at 3 so only the first four map sprites and names are used; the index is stored
		// as sceneLevel, which the map popup and the start reporting read.
		num = num > 3 ? 3 : num;
		dituBtn.GetComponent<Image> ().sprite = dituSpriteList [num];
		dituBtn.GetComponentInChildren<Text> ().text = (num + 1) + "." + Singleton<GetDituCfg>.Instance.GetSceneName (num);
		Singleton<GlobaldataManager>.Instance.sceneLevel = num;

		dPopup.Init ();
	}
	void _OnSuperBoxBtnClick ()
	{				
		if (!CheckInternet.isConnetInternet ()) {
			ShowTips.Instance.Show ("广告加载中...");
			return;
		}
		JuLiangUN.Instance.SendAdShow ("jilishipin", "jianglifanbei", "zhujiemianzixiangjiasu");
		// While time remains, the ad moves the start time an hour earlier, so _GetSuperBoxRestTime
		// yields 0 and the running tick shows the claimable state. At zero, the ad grants prize 2,
		// spends one free claim and restarts the hour unless none are left.
		MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd (new RewardCallBack ((b, i, s) => {
			if (_superBoxCountDown > 0) {
				SubUnlockTime (-1);
				_GetSuperBoxRestTime ();
				SetSuperBoxTimeText ();
				return;
			}
			MonoSingleton_OnlyGM<ShopPage>.Instance.GetPrize (2);
			OpenBoxEffect.Instance.Show (2, false);
			redPoints [1].SetActive (false);
			Singleton<EverydayRefreshData>.Instance.FreeMainSuperBoxTime--;
			if (Singleton<EverydayRefreshData>.Instance.FreeMainSuperBoxTime == 0) {
				superBoxBtn_1.gameObject.SetActive (false);
			} else {
				Singleton<EverydayRefreshData>.Instance.SuperBoxStartTime = DateTime.Now;
				_GetSuperBoxRestTime ();
				SetSuperBoxTimeText ();
				superBoxBtnText.text = "加速1小时";
				Scheduler.Instance.Unschedule (_SuperBoxCountDown);
				Scheduler.Instance.Run (_SuperBoxCountDown, 0, 1);
			}
		}), false, 2);
	}

	void _OnDituBtnClick ()
	{
		dPopup.Show (Singleton<GlobaldataManager>.Instance.sceneLevel);
	}
	void _OnStartBtnClick ()
	{
		if (Singleton<GlobaldataManager>.Instance.isFirstOpenMain) {
			Singleton<GlobaldataManager>.Instance.isFirstOpenMain = false;
		}
		// The stamina check comes before the level gate, so a level that is not charged still
		// needs at least 5 stamina to start.
		if (Singleton<GlobaldataManager>.Instance.Tili < 5) {
			ShowTips.Instance.Show ("体力不足");
			btPopup.Show ();
			return;
		}
		if (Singleton<GlobaldataManager>.Instance.level > 9) {
			// Spending from full starts the refill clock, as NewGameManager.ConsumeTili does.
			if (Singleton<GlobaldataManager>.Instance.Tili == 100)
				Singleton<GlobaldataManager>.Instance.resumeTiliStartTime = DateTime.Now.ToString ();
			Singleton<GlobaldataManager>.Instance.Tili -= 5;
			MonoSingleton_OnlyGM<NewGameManager>.Instance.SetTiliText ();
		}
		// Only at level 3 is the scene load deferred into showEndCallBack until the tip finishes;
		// every other level loads at once.
		if (Singleton<GlobaldataManager>.Instance.level == 3) {
			ShowTips.Instance.showEndCallBack = () => {
				Scheduler.Instance.UnscheduleAll ();
				SceneManager.LoadScene ("Game");
				JuLiangUN.Instance.SendStartPlay (Singleton<GlobaldataManager>.Instance.sceneLevel.ToString (), Singleton<GlobaldataManager>.Instance.sceneLevel.ToString (), "normal");
			};
			ShowTips.Instance.Show ("为增加玩家游戏体验，白银以前不扣体力");
			return;
		}
		// Stops the callbacks scheduled on this page, such as _SuperBoxCountDown, before the scene
		// changes.
		Scheduler.Instance.UnscheduleAll ();
		SceneManager.LoadScene ("Game");
		JuLiangUN.Instance.SendStartPlay (Singleton<GlobaldataManager>.Instance.sceneLevel.ToString (), Singleton<GlobaldataManager>.Instance.sceneLevel.ToString (), "normal");
	}
	public void SetRankLevelItems ()
	{
		// Steps up to the current one get prizeSprList[1], later ones get [0], and the current
		// step gets [2] plus the reparented tip marker. From level 80 up the current step is
		// pinned to 9, matching SetRankInfo, so curRankLevelList needs at least ten entries.
		int curIndex = Singleton<GlobaldataManager>.Instance.level % 10;
		if (Singleton<GlobaldataManager>.Instance.level / 10 > 7)
			curIndex = 9;
		for (int i = 0; i < curRankLevelList.Count; i++) {
			if (i <= curIndex) {
				curRankLevelList [i].sprite = prizeSprList [1];
			} else {
				curRankLevelList [i].sprite = prizeSprList [0];
			}
		}
		curRankLevelList [curIndex].sprite = prizeSprList [2];
		curLevelTips.SetParent (curRankLevelList [curIndex].transform);
		curLevelTips.localPosition = new Vector2 (.5f, 2);
	}

	public void SetStarsItem ()
	{
		// Counts the stars earned within the current level. Levels below 60 hold 5 stars each;
		// later levels hold 7, counted past the 300 stars of the first 60. Example: level 62 with
		// 318 stars → 318 - 300 - 14 = 4 of 7 lit. Stars past starsPerLevel are hidden, and unlit
		// ones get greyMat.
		int starNum = Singleton<GlobaldataManager>.Instance.starNum;
		int levelStars, starsPerLevel;
		if (Singleton<GlobaldataManager>.Instance.level < 60) {
			starsPerLevel = 5;
			levelStars = starNum - Singleton<GlobaldataManager>.Instance.level * 5;
		} else {
			starsPerLevel = 7;
			levelStars = starNum - 300 - (Singleton<GlobaldataManager>.Instance.level - 60) * 7;
		}
		for (int i = 0; i < starList.Count; i++) {
			if (i < starsPerLevel) {
				starList [i].gameObject.SetActive (true);
			} else {
				starList [i].gameObject.SetActive (false);
			}
			if (i < levelStars) {
				starList [i].material = null;
			} else {
				starList [i].material = greyMat;
			}
		}
	}
	void _SuperBoxCountDown ()
	{
		// At zero it switches the texts to the claimable state, lights the red point and
		// unschedules itself; otherwise it subtracts one second and refreshes the text.
		if (_superBoxCountDown <= 0) {
			superBoxTimeText.text = "可领取";
			superBoxBtnText.text = "免费领取";
			redPoints [1].SetActive (true);
			Scheduler.Instance.Unschedule (_SuperBoxCountDown);
			return;
		}
		_superBoxCountDown--;
		SetSuperBoxTimeText ();
	}
	void _GetSuperBoxRestTime ()
	{
		// Time left in a one-hour wait: a start 600 s ago gives 3000, and an hour or more gives 0.
		TimeSpan ts = DateTime.Now.Subtract (Singleton<EverydayRefreshData>.Instance.SuperBoxStartTime);
		if (ts.TotalHours >= 1) {
			_superBoxCountDown = 0;
		} else {
			_superBoxCountDown = 3600 - (int)ts.TotalSeconds;
		}
	}
	/// <summary>
	/// A negative hour moves the start earlier, which shortens the remaining wait by that many
	/// hours.
	/// </summary>
	public void SubUnlockTime (int hour)
	{
		DateTime tempTime = Singleton<EverydayRefreshData>.Instance.SuperBoxStartTime;
		tempTime = tempTime.AddHours (hour);
		Singleton<EverydayRefreshData>.Instance.SuperBoxStartTime = tempTime;
	}
	public void ShowPrize ()
	{
		int curLevel = Singleton<GlobaldataManager>.Instance.level;
		int oldLevel = Singleton<GlobaldataManager>.Instance.oldLevel;

		// preIndex is the tier's first level (level 37 → 30). Prizes sit at steps 2, 5 and 9, and
		// each one hides once oldLevel has reached it; above level 80 all three are hidden.
		int preIndex = curLevel / 10 * 10;

		if (curLevel > 80) {
			prize_0.gameObject.SetActive (false);
			prize_1.gameObject.SetActive (false);
			prize_2.gameObject.SetActive (false);
			return;
		}
		prize_0.InitPrize (Singleton<GetRankCfg>.Instance.GetPrize (preIndex + 2));
		prize_1.InitPrize (Singleton<GetRankCfg>.Instance.GetPrize (preIndex + 5));
		prize_2.InitPrize (Singleton<GetRankCfg>.Instance.GetPrize (preIndex + 9));
		if (oldLevel >= preIndex + 2) {
			prize_0.gameObject.SetActive (false);
		}
		if (oldLevel >= preIndex + 5) {
			prize_1.gameObject.SetActive (false);
		}
		if (oldLevel >= preIndex + 9) {
			prize_2.gameObject.SetActive (false);
		}
	}
	public bool ShowGetBox ()
	{
		// Returns false after only refreshing the button when GameBox is null or starts with -1.
		// Otherwise it removes the boxes, flies a box icon to the button and re-adds them on
		// arrival, so the count rises visibly. Every SubBox and AddBox call passes GameBox[0], so
		// all num boxes take the first entry's type. flyBoxMask stays active until the last scale
		// tween ends.
		var boxBtn = MonoSingleton_OnlyGM<NewGameManager>.Instance.boxBtn.GetComponent<BoxItem> ();
		if (Singleton<GlobaldataManager>.Instance.GameBox == null || Singleton<GlobaldataManager>.Instance.GameBox [0] == -1) {
			boxBtn.ShowCountDown ();
			boxBtn.SetBoxInfo (Singleton<GlobaldataManager>.Instance.curBoxLevel);
			boxBtn.SetNumText (Singleton<GlobaldataManager>.Instance.boxNum);
			return false;
		}
		int num = Singleton<GlobaldataManager>.Instance.GameBox.Length;
		for (int i = 0; i < num; i++) {
			Singleton<GlobaldataManager>.Instance.SubBox (Singleton<GlobaldataManager>.Instance.GameBox [0]);
		}
		flyBoxMask.SetActive (true);
		boxBtn.ShowCountDown ();
		boxBtn.SetBoxInfo (Singleton<GlobaldataManager>.Instance.curBoxLevel);
		boxBtn.SetNumText (Singleton<GlobaldataManager>.Instance.boxNum);
		getBox.sprite = MonoSingleton_OnlyGM<NewGameManager>.Instance.boxSpriteList [Singleton<GlobaldataManager>.Instance.GameBox [0]];
		getBox.gameObject.SetActive (true);
		getBox.transform.DOLocalMove (boxBtn.boxImg.transform.localPosition, 0.7f).onComplete = () => {
			getBox.transform.DOScale (Vector3.zero, 0.1f).onComplete = () => {
				getBox.gameObject.SetActive (false);
				for (int i = 0; i < num; i++) {
					Singleton<GlobaldataManager>.Instance.AddBox (Singleton<GlobaldataManager>.Instance.GameBox [0]);
				}
				boxBtn.transform.DOScale (Vector3.one * 0.8f, 0.1f).onComplete = () => {
					boxBtn.ShowCountDown ();
					boxBtn.SetBoxInfo (Singleton<GlobaldataManager>.Instance.curBoxLevel);
					boxBtn.SetNumText (Singleton<GlobaldataManager>.Instance.boxNum);
					boxBtn.transform.DOScale (Vector3.one * 1.2f, 0.1f).onComplete = () => {
						boxBtn.transform.DOScale (Vector3.one, 0.1f);
						flyBoxMask.SetActive (false);
					};
				};
			};
		};
		return true;
	}
}
