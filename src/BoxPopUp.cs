/*
 * Runs the chest popup. It shows the chest at the current level with its reward odds, counts down
 * until the chest can be opened, and opens it from one button: at once, after a rewarded ad, or
 * along a fixed first-time guide path. Most of the state lives in GlobaldataManager: per-level
 * chest counts in boxNumDic, the current level in curBoxLevel, and two timestamps kept as strings,
 * unlockBoxStartTime and superBoxAppearTime. Every open or expiry uses the same order: remove one
 * chest, pick the next level with UnLockNewBox, restart the unlock clock, call Show for that
 * level, refresh the main page item, then hide. Show schedules either CountDown or
 * SuperBoxExitCountDown, and each keeps its own local seconds counter.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Util;

public class BoxPopUp : PopupManager
{
    public UnityEngine.UI.Button adBtn;
    public Text btnText;
    public Text timeText;
    public Text titleText;
    public Image boxImg;
    public Text coinText;
    public Text normalPropText;
    public Text higherPropText;
    public Text higherProbabilityText;
    public Text superPropText;
    public Text superProbabilityText;
    public GameObject superGo;
    public GameObject higherGo;
    public GameObject adIcon;

    /// <summary>
    /// Level last passed to Show with index 0 or more. The button logic reads this, while the
    /// dictionary updates read GlobaldataManager.curBoxLevel.
    /// </summary>
    public int boxLevel;
    /// <summary>
    /// Seconds left before the shown chest can be opened. GetRestTime sets it from the clock, and
    /// CountDown then lowers it by one on each call.
    /// </summary>
    private int _restTime;

    /// <summary>
    /// Three reward rows, indexes 0 to 2, filled by SetDescription. prizeSprs holds one sprite per
    /// rarity, indexes 0 to 3.
    /// </summary>
    public Image[] prizeImages;
    public Text[] prizeNames;
    public Sprite[] prizeSprs;
    /// <summary>
    /// One object per chest level. ShowBox turns on only the entry whose index matches.
    /// </summary>
    public GameObject[] boxGo;

    private List<int> _prizeList;
    /// <summary>
    /// Seconds before a level-2 chest disappears. GetSuperBoxExitTime sets it from
    /// superBoxAppearTime, and SuperBoxExitCountDown lowers it by one on each call.
    /// </summary>
    private int superBoxExitTime;

    public override void Awake()
    {
        base.Awake();
        adBtn.onClick.AddListener(_OnADBtnClick);
        _prizeList = new List<int>();
    }
    /// <summary>
    /// Unlock wait in seconds, indexed by curBoxLevel, so the level must stay within 0 to 3. Only
    /// level 3 waits, for 10800 s (three hours); levels 0 to 2 can be opened at once.
    /// </summary>
    public int[] unlockTime = new int[] { 0, 0, 0, 10800 };
   /// <summary>
   /// Stops only the unlock countdown. Any SuperBoxExitCountDown registration is left as it is.
   /// </summary>
   public override void Hide()
    {
        base.Hide();
        Scheduler.Instance.Unschedule(CountDown);
    }
    /// <summary>
    /// Turns the object off directly, without going through base.Hide, and stops the unlock
    /// countdown.
    /// </summary>
    public void OpenBoxHide()
    {
        gameObject.SetActive(false);
        Scheduler.Instance.Unschedule(CountDown);
    }
    /// <summary>
    /// Acts only when the current level is 2. If the hour has already run out, it applies the
    /// expiry sequence at once, the same one SuperBoxExitCountDown uses. Otherwise it starts that
    /// countdown.
    /// </summary>
    public void Init()
    {
        if (GlobaldataManager.Instance.curBoxLevel == 2)
        {
            GetSuperBoxExitTime();
            if (superBoxExitTime <= 0)
            {
                GlobaldataManager.Instance.SubBox(2);
                UnLockNewBox(GlobaldataManager.Instance.boxNumDic);
                GlobaldataManager.Instance.unlockBoxStartTime = DateTime.Now.ToString();
                Show(GlobaldataManager.Instance.curBoxLevel);
                MainPage.Instance.redPoints[2].SetActive(false);
                NewGameManager.Instance.bItem.SetNumText(GlobaldataManager.Instance.boxNum);
                NewGameManager.Instance.bItem.SetBoxInfo(GlobaldataManager.Instance.curBoxLevel);
                NewGameManager.Instance.bItem.ShowCountDown();

                OpenBoxHide();
                Scheduler.Instance.Unschedule(SuperBoxExitCountDown);
            }
            else
            {
                Scheduler.Instance.Run(SuperBoxExitCountDown, 0, 1, false);
            }
        }
    }
    /// <summary>
    /// Takes one of three paths. In the first-open guide, it grants fixed parts and opens the
    /// chest. While a wait remains, a rewarded ad cuts the wait. When the chest is ready, a level-2
    /// chest still needs an ad, and other levels open directly.
    /// </summary>
    private void _OnADBtnClick()
    {
        if (GlobaldataManager.Instance.isFirstOpenMain)
        {
            // 弹出新手宝箱
            var boxNumDic = GlobaldataManager.Instance.boxNumDic;
            // Lowers the count for the current level by one. The loop breaks as soon as it writes,
            // so enumeration does not continue after the dictionary changes.
            foreach (var objDic in boxNumDic)
            {
                if (objDic.Key == GlobaldataManager.Instance.curBoxLevel)
                {
                    boxNumDic[objDic.Key] = objDic.Value - 1;
                    break;
                }
            }

            // The guide always grants two of part 10001 and five of part 10002, whatever the
            // chest's usual reward table holds.
            GlobaldataManager.Instance.GetParts(10001, 2, false, 1);
            ChangePartUI.Instance.GetParts(10001, false);

            GlobaldataManager.Instance.GetParts(10002, 5, true, 1);
            ChangePartUI.Instance.GetParts(10002, true);

            GlobaldataManager.Instance.ReflashRedPointHandBook();
            ChangePartUI.Instance.ReflashRePoint();

            // Built as id, amount, id, amount, matching the GetParts calls above, for
            // OpenBoxEffect to display.
            _prizeList = new List<int>();
            _prizeList.Add(10001);
            _prizeList.Add(2);
            _prizeList.Add(10002);
            _prizeList.Add(5);

            OpenBoxEffect.Instance.SetProps(_prizeList);
            OpenBoxEffect.Instance.Show(GlobaldataManager.Instance.curBoxLevel);

            GlobaldataManager.Instance.boxNumDic = boxNumDic;
            // The next level is chosen from the updated counts before Show, so Show lays out the
            // new chest and not the one just opened.
            UnLockNewBox(boxNumDic);
            GlobaldataManager.Instance.unlockBoxStartTime = DateTime.Now.ToString();
            // isFirstOpenMain is still true here, so Show only refreshes the title and description
            // and clears the flag. It does not reopen the popup.
            Show(GlobaldataManager.Instance.curBoxLevel);
            MainPage.Instance.redPoints[2].SetActive(false);
            NewGameManager.Instance.bItem.SetNumText(GlobaldataManager.Instance.boxNum);
            NewGameManager.Instance.bItem.SetBoxInfo(GlobaldataManager.Instance.curBoxLevel);

            OpenBoxHide();

            // 新手引导
            GuideManager.Instance.Hide();
            JuLiangUN.Instance.SendGuide("弹出宝箱道具", "bat_Guide_09");
            GlobaldataManager.Instance.isFirstOpenMain = false;
        }
        else
        {
            // The chest is still locked. Without a connection, only a tip is shown and nothing is
            // requested.
            if (_restTime > 0)
            {
                if (!CheckInternet.isConnetInternet())
                {
                    ShowTips.Instance.Show("广告加载中...");
                    return;
                }
                JuLiangUN.Instance.SendAdShow ("jilishipin", "jianglifanbei", "zhujiemianbaoxiangjiasu ");
                AdvertManager.Instance.CreateRewardAd((b, i, s) =>
                {
                    // Moves the start time back one hour, which cuts the wait by 3600 s. For
                    // example, 9800 s left becomes 6200 s. The countdown is then rebuilt from the
                    // clock.
                    SubUnlockTime(-1);
                    Scheduler.Instance.Unschedule(CountDown);
                    SubTimeCallBack();
                    NewGameManager.Instance.bItem.ShowCountDown();
                });
            }
            else
            {
                // 如果是超级宝箱，就需看广告才能打开
                if (boxLevel == 2)
                {
                    // A level-2 chest cannot be opened without an ad, even though it has no unlock
                    // wait.
                    JuLiangUN.Instance.SendAdShow("jilishipin", "jianglifanbei", "dakaichuanqibaoxiang");
                    AdvertManager.Instance.CreateRewardAd((b, i, s) =>
                    {
                        var boxNumDic = GlobaldataManager.Instance.boxNumDic;
                        foreach (var objDic in boxNumDic)
                        {
                            if (objDic.Key == GlobaldataManager.Instance.curBoxLevel)
                            {
                                boxNumDic[objDic.Key] = objDic.Value - 1;
                                break;
                            }
                        }

                        // Prizes come from ShopPage's table for the current level and go both to
                        // the opening effect and to _prizeList.
                        _prizeList = ShopPage.Instance.GetPrize(GlobaldataManager.Instance.curBoxLevel);
                        OpenBoxEffect.Instance.SetProps(_prizeList);
                        OpenBoxEffect.Instance.Show(GlobaldataManager.Instance.curBoxLevel);

                        GlobaldataManager.Instance.boxNumDic = boxNumDic;
                        UnLockNewBox(boxNumDic);
                        GlobaldataManager.Instance.unlockBoxStartTime = DateTime.Now.ToString();
                        // Resets the appear time before Show, so the next level-2 chest's exit
                        // countdown runs a fresh one-hour window.
                        GlobaldataManager.Instance.superBoxAppearTime = DateTime.Now.ToString();
                        Show(GlobaldataManager.Instance.curBoxLevel);
                        MainPage.Instance.redPoints[2].SetActive(false);
                        NewGameManager.Instance.bItem.SetNumText(GlobaldataManager.Instance.boxNum);
                        NewGameManager.Instance.bItem.SetBoxInfo(GlobaldataManager.Instance.curBoxLevel);

                        OpenBoxHide();
                        NewGameManager.Instance.bItem.ShowCountDown();
                    });
                    // Returns so the shared ShowCountDown below is skipped. The ad callback calls
                    // it itself once the chest has been opened.
                    return;
                }
                else
                {
                    var boxNumDic = GlobaldataManager.Instance.boxNumDic;
                    foreach (var objDic in boxNumDic)
                    {
                        if (objDic.Key == GlobaldataManager.Instance.curBoxLevel)
                        {
                            boxNumDic[objDic.Key] = objDic.Value - 1;
                            break;
                        }
                    }

                    _prizeList = ShopPage.Instance.GetPrize(GlobaldataManager.Instance.curBoxLevel);
                    OpenBoxEffect.Instance.SetProps(_prizeList);
                    OpenBoxEffect.Instance.Show(GlobaldataManager.Instance.curBoxLevel);

                    GlobaldataManager.Instance.boxNumDic = boxNumDic;
                    UnLockNewBox(boxNumDic);
                    GlobaldataManager.Instance.unlockBoxStartTime = DateTime.Now.ToString();
                    Show(GlobaldataManager.Instance.curBoxLevel);
                    MainPage.Instance.redPoints[2].SetActive(false);
                    NewGameManager.Instance.bItem.SetNumText(GlobaldataManager.Instance.boxNum);
                    NewGameManager.Instance.bItem.SetBoxInfo(GlobaldataManager.Instance.curBoxLevel);

                    OpenBoxHide();
                }
            }
            // Runs right after the ad request on the waiting path, before the reward callback, and
            // the callback calls it again.
            NewGameManager.Instance.bItem.ShowCountDown();
        }
    }
    /// <summary>
    /// Negative index means no chest: the object is turned off after the title is set. Levels 0 and
    /// 1 schedule CountDown, which with no wait sets the button and stops at once. Level 3 hands
    /// off to SubTimeCallBack. Level 2 starts the expiry countdown.
    /// </summary>
    public void Show(int index)
    {
        SetTitleAndIcon(index);
        SetDescription(index);
        // The first-open guide drives the popup itself, so here Show only clears the flag and
        // leaves.
        if (GlobaldataManager.Instance.isFirstOpenMain)
        {
            GlobaldataManager.Instance.isFirstOpenMain = false;
            return;
        }

        if (index < 0)
        {
            gameObject.SetActive(false);
            return;
        }

        adBtn.interactable = true;

        Show();
        // boxImg stays off. ShowBox(index) turns on the matching level object instead.
        boxImg.gameObject.SetActive(false);
        ShowBox(index);
        boxLevel = index;
        GetRestTime();
        SetTimeText(ExchangeNumber.ChangeTimeFormat(_restTime));
        // Levels 0 and 1 have no wait, so the timer row is hidden and the button is centred; level
        // 2 shows the exit countdown with the ad icon, level 3 its unlock countdown.
        if (index < 2)
        {
            btnText.text = "立即领取";
            adIcon.SetActive(false);
            timeText.transform.parent.gameObject.SetActive(false);
            btnText.transform.DOLocalMoveX(0, 0);
            Scheduler.Instance.Run(CountDown, 0, 1, false);
        }
        else
        {
            adIcon.SetActive(true);
            timeText.transform.parent.gameObject.SetActive(true);
            btnText.text = "立即领取";
            btnText.transform.DOLocalMoveX(30.5f, 0);
            if (index == 3)
            {
                Scheduler.Instance.Unschedule(SuperBoxExitCountDown);
                Scheduler.Instance.Unschedule(CountDown);
                SubTimeCallBack();
                return;
            }

            // An expired or missing window is restarted at the current time, giving a new chest a
            // full 3600 s.
            GetSuperBoxExitTime();
            if (superBoxExitTime <= 0)
            {
                GlobaldataManager.Instance.superBoxAppearTime = DateTime.Now.ToString();
                GetSuperBoxExitTime();
            }
            Scheduler.Instance.Unschedule(SuperBoxExitCountDown);
            Scheduler.Instance.Run(SuperBoxExitCountDown, 0, 1, false);
        }
    }
    /// <summary>
    /// Resyncs _restTime from the clock and sets the button for a locked or ready chest, then
    /// restarts CountDown. Callers unschedule CountDown first.
    /// </summary>
    public void SubTimeCallBack()
    {
        GetRestTime();
        SetTimeText(ExchangeNumber.ChangeTimeFormat(_restTime));
        if (_restTime <= 0)
        {
            btnText.text = "立即领取";
            adIcon.SetActive(false);
            btnText.transform.DOLocalMoveX(0, 0);
        }
        else
        {
            adIcon.SetActive(true);
            btnText.text = "加速1小时";
            btnText.transform.DOLocalMoveX(30.5f, 0);
        }
        Scheduler.Instance.Run(CountDown, 0, 1, false);
    }

    /// <summary>
    /// With index -1, no entry matches, so every chest object is turned off.
    /// </summary>
    private void ShowBox(int index)
    {
        for (int i = 0; i < boxGo.Length; i++)
        {
            if (i == index)
            {
                boxGo[i].SetActive(true);
            }
            else
            {
                boxGo[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Case 3 uses sprite 4 and does not call ShowBox. Show calls ShowBox(index) itself after this.
    /// </summary>
    public void SetTitleAndIcon(int index)
    {
        switch (index)
        {
            case -1:
                boxImg.gameObject.SetActive(false);
                titleText.text = "没有宝箱";
                ShowBox(-1);
                break;
            case 0:
                boxImg.gameObject.SetActive(false);
                titleText.text = "普通宝箱";
                boxImg.sprite = NewGameManager.Instance.boxSpriteList[index];
                ShowBox(0);
                break;
            case 1:
                boxImg.gameObject.SetActive(false);
                titleText.text = "高级宝箱";
                boxImg.sprite = NewGameManager.Instance.boxSpriteList[index];
                ShowBox(1);
                break;
            case 2:
                boxImg.gameObject.SetActive(false);
                titleText.text = "超级宝箱";
                boxImg.sprite = NewGameManager.Instance.boxSpriteList[index];
                ShowBox(2);
                break;
            case 3:
                boxImg.gameObject.SetActive(false);
                titleText.text = "传奇宝箱";
                boxImg.sprite = NewGameManager.Instance.boxSpriteList[4];
                break;
        }
    }
    /// <summary>
    /// For each level, sets a coin amount from ShopPage.GetCoin and three odds that add up to 100,
    /// for example 65 + 33 + 2. Levels 0 and 1 list rarities 0 to 2, and levels 2 and 3 list
    /// rarities 1 to 3. Case -1 changes only the title and image.
    /// </summary>
    public void SetDescription(int index)
    {
        switch (index)
        {
            case -1:
                boxImg.gameObject.SetActive(false);
                titleText.text = "没有宝箱";
                break;
            case 0:
                coinText.text = ExchangeNumber.GetCoinNum_RestOneSmallNum(ShopPage.Instance.GetCoin(10).ToString());
                normalPropText.text = "(65%)";
                higherPropText.text = "(33%)";
                superPropText.text = "(2%)";
                higherProbabilityText.gameObject.SetActive(false);
                superGo.SetActive(true);
                superProbabilityText.gameObject.SetActive(false);

                prizeNames[0].text = "普通品质";
                prizeNames[0].color = PartRarity.GetRarityColor(0);
                prizeImages[0].sprite = prizeSprs[0];
                prizeNames[1].text = "稀有品质";
                prizeNames[1].color = PartRarity.GetRarityColor(1);
                prizeImages[1].sprite = prizeSprs[1];
                prizeNames[2].text = "史诗品质";
                prizeNames[2].color = PartRarity.GetRarityColor(2);
                prizeImages[2].sprite = prizeSprs[2];
                break;
            case 1:
                coinText.text = ExchangeNumber.GetCoinNum_RestOneSmallNum(ShopPage.Instance.GetCoin(20).ToString());
                normalPropText.text = "(35%)";
                higherPropText.text = "(60%)";
                superPropText.text = "(5%)";
                higherProbabilityText.gameObject.SetActive(false);
                superGo.SetActive(true);
                superProbabilityText.gameObject.SetActive(false);

                prizeNames[0].text = "普通品质";
                prizeNames[0].color = PartRarity.GetRarityColor(0);
                prizeImages[0].sprite = prizeSprs[0];
                prizeNames[1].text = "稀有品质";
                prizeNames[1].color = PartRarity.GetRarityColor(1);
                prizeImages[1].sprite = prizeSprs[1];
                prizeNames[2].text = "史诗品质";
                prizeNames[2].color = PartRarity.GetRarityColor(2);
                prizeImages[2].sprite = prizeSprs[2];
                break;
            case 2:
                coinText.text = ExchangeNumber.GetCoinNum_RestOneSmallNum(ShopPage.Instance.GetCoin(50).ToString());
                normalPropText.text = "(68%)";
                higherPropText.text = "(30%)";
                superPropText.text = "(2%)";
                higherProbabilityText.gameObject.SetActive(false);
                superGo.SetActive(true);
                superProbabilityText.gameObject.SetActive(false);

                prizeNames[0].text = "稀有品质";
                prizeNames[0].color = PartRarity.GetRarityColor(1);
                prizeImages[0].sprite = prizeSprs[1];
                prizeNames[1].text = "史诗品质";
                prizeNames[1].color = PartRarity.GetRarityColor(2);
                prizeImages[1].sprite = prizeSprs[2];
                prizeNames[2].text = "传奇品质";
                prizeNames[2].color = PartRarity.GetRarityColor(3);
                prizeImages[2].sprite = prizeSprs[3];
                break;
            case 3:
                coinText.text = ExchangeNumber.GetCoinNum_RestOneSmallNum(ShopPage.Instance.GetCoin(100).ToString());
                normalPropText.text = "(10%)";
                higherPropText.text = "(60%)";
                superPropText.text = "(30%)";
                higherProbabilityText.gameObject.SetActive(false);
                superGo.SetActive(true);
                superProbabilityText.gameObject.SetActive(false);

                prizeNames[0].text = "稀有品质";
                prizeNames[0].color = PartRarity.GetRarityColor(1);
                prizeImages[0].sprite = prizeSprs[1];
                prizeNames[1].text = "史诗品质";
                prizeNames[1].color = PartRarity.GetRarityColor(2);
                prizeImages[1].sprite = prizeSprs[2];
                prizeNames[2].text = "传奇品质";
                prizeNames[2].color = PartRarity.GetRarityColor(3);
                prizeImages[2].sprite = prizeSprs[3];
                break;
        }
    }
    public void SetTimeText(string s)
    {
        timeText.text = s;
    }
    /// <summary>
    /// Returns -1 without touching _restTime when no chest is held. Otherwise it subtracts the
    /// seconds since unlockBoxStartTime from the level's wait and clamps the result at 0.
    /// </summary>
    public int GetRestTime()
    {
        if (GlobaldataManager.Instance.curBoxLevel < 0)
        {
            return -1;
        }
        DateTime startTime = System.Convert.ToDateTime(GlobaldataManager.Instance.unlockBoxStartTime);
        TimeSpan elapsed = DateTime.Now.Subtract(startTime);
        // Level 3 started 1000 s ago gives 10800 - 1000 = 9800. Levels 0 to 2 always come out as 0
        // after the clamp.
        _restTime = unlockTime[GlobaldataManager.Instance.curBoxLevel] - (int)elapsed.TotalSeconds;
        _restTime = _restTime < 0 ? 0 : _restTime;
        return _restTime;
    }
    /// <summary>
    /// Counts locally, without rereading the clock. At zero it sets the button for a ready chest
    /// and unschedules itself. A level-2 chest keeps the ad icon because opening it still needs an
    /// ad.
    /// </summary>
    public void CountDown()
    {
        if (_restTime <= 0)
        {
            if (boxLevel != 2)
            {
                btnText.text = "立即领取";
                adIcon.SetActive(false);
                btnText.transform.DOLocalMoveX(0, 0);
            }
            else
            {
                adIcon.SetActive(true);
                btnText.text = "立即领取";
                btnText.transform.DOLocalMoveX(30.5f, 0);
            }
            Scheduler.Instance.Unschedule(CountDown);
            return;
        }
        _restTime = _restTime - 1;
        SetTimeText(ExchangeNumber.ChangeTimeFormat(_restTime));
    }

    /// <summary>
    /// A negative hour moves the stored start earlier, which shortens the wait. The time is parsed
    /// from the string and written back with DateTime's default string format.
    /// </summary>
    public void SubUnlockTime(int hour)
    {
        DateTime startTime = System.Convert.ToDateTime(GlobaldataManager.Instance.unlockBoxStartTime);
        startTime = startTime.AddHours(hour);
        GlobaldataManager.Instance.unlockBoxStartTime = startTime.ToString();
    }
    /// <summary>
    /// Same shift as SubUnlockTime, applied to the level-2 appear time.
    /// </summary>
    public void SubExitTime(int hour)
    {
        DateTime appearTime = System.Convert.ToDateTime(GlobaldataManager.Instance.superBoxAppearTime);
        appearTime = appearTime.AddHours(hour);
        GlobaldataManager.Instance.superBoxAppearTime = appearTime.ToString();
    }
    /// <summary>
    /// Picks the highest level whose count is above zero. For example, {0:2, 1:0, 3:1} gives 3. An
    /// empty dictionary or one with all counts at zero sets -1.
    /// </summary>
    public void UnLockNewBox(Dictionary<int, int> d)
    {
        bool isBreak = false;
        foreach (var objDic in d.OrderByDescending(objDic => objDic.Key))
        {
            if (objDic.Value > 0)
            {
                GlobaldataManager.Instance.curBoxLevel = objDic.Key;
                isBreak = true;
                break;
            }
        }
        if (!isBreak)
        {
            GlobaldataManager.Instance.curBoxLevel = -1;
        }
    }
    /// <summary>
    /// UnityEngine.Random.Range with ints excludes max, so (0, 3) returns 0, 1 or 2.
    /// </summary>
    public int GetRandomNum(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }
    /// <summary>
    /// A level-2 chest lives 3600 s from superBoxAppearTime. For example, 600 s after it appears,
    /// 3000 s remain. The value is clamped at 0, and -1 is returned when no chest is held.
    /// </summary>
    public int GetSuperBoxExitTime()
    {
        if (GlobaldataManager.Instance.curBoxLevel < 0)
        {
            return -1;
        }
        DateTime appearTime = System.Convert.ToDateTime(GlobaldataManager.Instance.superBoxAppearTime);
        TimeSpan elapsed = DateTime.Now.Subtract(appearTime);
        superBoxExitTime = 3600 - (int)elapsed.TotalSeconds;
        superBoxExitTime = superBoxExitTime < 0 ? 0 : superBoxExitTime;
        return superBoxExitTime;
    }

    public void SuperBoxExitCountDown()
    {
        if (superBoxExitTime <= 0)
        {
            // When the time runs out, one level-2 chest is removed and the popup moves to the next
            // stocked level. It follows the same update order as opening a chest, then stops this
            // countdown.
            GlobaldataManager.Instance.SubBox(2);
            UnLockNewBox(GlobaldataManager.Instance.boxNumDic);
            GlobaldataManager.Instance.unlockBoxStartTime = DateTime.Now.ToString();
            Show(GlobaldataManager.Instance.curBoxLevel);
            MainPage.Instance.redPoints[2].SetActive(false);
            NewGameManager.Instance.bItem.SetNumText(GlobaldataManager.Instance.boxNum);
            NewGameManager.Instance.bItem.SetBoxInfo(GlobaldataManager.Instance.curBoxLevel);
            NewGameManager.Instance.bItem.ShowCountDown();

            OpenBoxHide();
            Scheduler.Instance.Unschedule(SuperBoxExitCountDown);
        }
        else
        {
            // The same per-call decrement as CountDown, shown with a suffix after the time.
            superBoxExitTime = superBoxExitTime - 1;
            SetTimeText(ExchangeNumber.ChangeTimeFormat(superBoxExitTime) + "后消失");
        }
    }
}
