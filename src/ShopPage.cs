/*
 * Runs the in-game shop screen. Below level 3 it only shows the locked image; from level 3 it
 * wires every purchase button. Rewards come three ways: rewarded ads that pay coins, diamonds or
 * random parts; diamond purchases of coins or boxes; and three free boxes on fixed cooldowns.
 * Claim times live in EverydayRefreshData, while this class keeps seconds-left counters that
 * Scheduler callbacks tick down, swapping a box's paid button for its free one at zero. Every box
 * path goes through GetPrize, which grants level-scaled coins plus distinct part stacks and fills
 * a shared list for OpenBoxEffect; afterwards SearchIfRedPointExit decides whether
 * NewGameManager's red dot 0 may be cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reached as a single instance through MonoSingleton_OnlyGM. Start reads the level only once, so
/// the locked or unlocked state chosen there stays as it is while this object lives.
/// </summary>
public class ShopPage : MonoSingleton_OnlyGM<ShopPage>
{
    /// <summary>
    /// Shown instead of unlockImg while the level is below 3; Start makes exactly one of the two
    /// active.
    /// </summary>
    public GameObject lockImg;
    public GameObject unlockImg;

    /// <summary>
    /// Plays a rewarded ad that pays a random number of diamonds; its row in the item list is
    /// simList[0].
    /// </summary>
    public Button diamondBtn;
    /// <summary>
    /// Plays a rewarded ad that grants a random part stack; its row is simList[1].
    /// </summary>
    public Button propBtn;
    /// <summary>
    /// boxBtn_0..2 open the boxes passed to GetPrize as levels 1, 2 and 3: the first through an ad,
    /// the other two for 180 and 300 diamonds. Each shares its slot with the matching free_boxBtn,
    /// and _Init or a free claim decides which of the pair is active.
    /// </summary>
    public Button boxBtn_0;
    public Button boxBtn_1;
    public Button boxBtn_2;
    /// <summary>
    /// coinBtn pays coins through an ad (row simList[5]); coinBtn_1 and coinBtn_2 sell coins for 60
    /// and 120 diamonds.
    /// </summary>
    public Button coinBtn;
    public Button coinBtn_1;
    public Button coinBtn_2;
    /// <summary>
    /// Become active when the matching cooldown has run out, in _Init or in the _CountDown methods.
    /// </summary>
    public Button free_boxBtn_0;
    public Button free_boxBtn_1;
    public Button free_boxBtn_2;

    /// <summary>
    /// Countdown labels, rewritten on every _CountDown call while a cooldown runs.
    /// </summary>
    public Text free_boxText_0;
    public Text free_boxText_1;
    public Text free_boxText_2;

    /// <summary>
    /// Shop item rows. Indices 0, 1, 2 and 5 are refreshed after the diamond, prop, box and coin
    /// ads, and SearchIfRedPointExit scans every row's redPoint.
    /// </summary>
    public List<ShopItemMgr> simList;

    /// <summary>
    /// Seconds left until each free box is ready. Set in _Init or on a free claim, and lowered by
    /// one on each _CountDown call.
    /// </summary>
    private int _countTime_0;
    private int _countTime_1;
    private int _countTime_2;

    /// <summary>
    /// Reused result buffer for GetPrize. It is cleared at the start of each call, so a list
    /// returned earlier changes on the next call.
    /// </summary>
    private List<int> _prizeList;

    /// <summary>
    /// Scrolling is switched through SetScroll; the first box claim turns it back on.
    /// </summary>
    public ScrollRect scrollRect;

    private void Start()
    {
        // Created before the level check, so the list exists whichever branch runs.
        _prizeList = new List<int>();

        // Below level 3 no listener is added and _Init is skipped, so the buttons do nothing and
        // no countdown starts.
        if (Singleton<GlobaldataManager>.Instance.level < 3)
        {
            lockImg.SetActive(true);
            unlockImg.SetActive(false);
        }
        else
        {
            lockImg.SetActive(false);
            unlockImg.SetActive(true);

            coinBtn.onClick.AddListener(_OnCoinBtnClick);
            coinBtn_1.onClick.AddListener(_OnCoinBtnClick_1);
            coinBtn_2.onClick.AddListener(_OnCoinBtnClick_2);

            boxBtn_0.onClick.AddListener(_OnBoxBtnClick_0);
            boxBtn_1.onClick.AddListener(_OnBoxBtnClick_1);
            boxBtn_2.onClick.AddListener(_OnBoxBtnClick_2);

            propBtn.onClick.AddListener(_OnPropBtnClick);
            
            diamondBtn.onClick.AddListener(_OnDiamondBtnClick);

            free_boxBtn_0.onClick.AddListener(_OnFreeBoxBtnClick_0);
            free_boxBtn_1.onClick.AddListener(_OnFreeBoxBtnClick_1);
            free_boxBtn_2.onClick.AddListener(_OnFreeBoxBtnClick_2);

            // Runs after the listeners are attached and picks, for each box, whether the free or
            // the paid button is shown.
            _Init();
        }
    }

    /// <summary>
    /// Restores each free box from its saved claim time. Past the cooldown, the free button
    /// replaces the paid one and the shop red dot is raised. Otherwise the paid button stays and a
    /// countdown for the remaining seconds is started.
    /// </summary>
    private void _Init()
    {
        // elapsed_0..elapsed_2 hold the time since each free box was last claimed. The cooldowns
        // are 24, 48 and 72 hours.
        TimeSpan elapsed_0 = DateTime.Now.Subtract(Singleton<EverydayRefreshData>.Instance.FreeNormalBoxTime);
        TimeSpan elapsed_1 = DateTime.Now.Subtract(Singleton<EverydayRefreshData>.Instance.FreeHigherBoxTime);
        TimeSpan elapsed_2 = DateTime.Now.Subtract(Singleton<EverydayRefreshData>.Instance.FreeSuperBoxTime);
        
        // The test is strictly greater. With exactly 24 hours elapsed, the else branch runs with a
        // count of 0, and the first _CountDown_0 call shows the free button. A saved time later
        // than now gives a negative span and so a count above a full day.
        if (elapsed_0.TotalHours > 24)
        {
            free_boxBtn_0.gameObject.SetActive(true);
            boxBtn_0.gameObject.SetActive(false);
            free_boxText_0.text = "距离下次免费：00:00:00";
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, true);
        }
        else
        {
            free_boxBtn_0.gameObject.SetActive(false);
            boxBtn_0.gameObject.SetActive(true);
            // Example: 20.5 hours elapsed is 73800 s, leaving 86400 − 73800 = 12600 s (3.5 hours).
            // The cast drops fractional seconds, so the count can be up to one second high.
            _countTime_0 = 24 * 60 * 60 - (int)elapsed_0.TotalSeconds;
            // Scheduler keeps calling _CountDown_0 until that method unschedules itself at zero.
            Util.MonoSingleton<Scheduler>.Instance.Run(_CountDown_0, 0, 1f);
        }

        // Same rule as box 0 over the 48-hour window. For example, 50 hours elapsed passes the
        // test and the free button shows at once.
        if (elapsed_1.TotalHours > 48)
        {
            free_boxBtn_1.gameObject.SetActive(true);
            boxBtn_1.gameObject.SetActive(false);
            free_boxText_1.text = "距离下次免费：00:00:00";
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, true);
        }
        else
        {
            free_boxBtn_1.gameObject.SetActive(false);
            boxBtn_1.gameObject.SetActive(true);
            _countTime_1 = 48 * 60 * 60 - (int)elapsed_1.TotalSeconds;
            Util.MonoSingleton<Scheduler>.Instance.Run(_CountDown_1, 0, 1f);
        }

        // Third box, 72-hour window. For example, 10 hours elapsed leaves 259200 − 36000 = 223200
        // s to count down.
        if (elapsed_2.TotalHours > 72)
        {
            free_boxBtn_2.gameObject.SetActive(true);
            boxBtn_2.gameObject.SetActive(false);
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, true);
        }
        else
        {
            free_boxBtn_2.gameObject.SetActive(false);
            boxBtn_2.gameObject.SetActive(true);
            _countTime_2 = 72 * 60 * 60 - (int)elapsed_2.TotalSeconds;
            Util.MonoSingleton<Scheduler>.Instance.Run(_CountDown_2, 0, 1f);
        }
    }

    /// <summary>
    /// Coin ad. Without a connection, only a tip is shown and nothing is granted. Otherwise the ad
    /// show is reported, and all reward code sits in the callback passed to CreateRewardAd, which
    /// ignores its three arguments.
    /// </summary>
    public void _OnCoinBtnClick()
    {
        if (!CheckInternet.isConnetInternet())
        {
            ShowTips.Instance.Show("广告加载中...");
        }
        else
        {
            JuLiangUN.Instance.SendAdShow("jilishipin", "shangchengjiemian", "shangcheng_jinbi");

            MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd((bool b, int i, string s) => {
                // GetCoin reads the current level on each call, so the grant, the tip and the
                // report all use the same amount while the level is unchanged. At level 3: (50 +
                // 180) × 20 = 4600 coins.
                Singleton<GlobaldataManager>.Instance.AddCoin(GetCoin(20));
                ShowTips.Instance.Show("获得金币x" + ExchangeNumber.GetCoinNum_RestOneSmallNum(GetCoin(20).ToString()));
                MonoSingleton_OnlyGM<NewGameManager>.Instance.PrizeFly(0);

                // One fewer coin ad is left. The row at simList[5] is then refreshed with the new
                // count, restarts its cooldown display from now and drops its red dot.
                Singleton<EverydayRefreshData>.Instance.CoinAdTime--;
                Singleton<EverydayRefreshData>.Instance.LastOpenCoinAdTime = DateTime.Now;
                simList[5].SetRestTimeText(Singleton<EverydayRefreshData>.Instance.CoinAdTime, 5);
                simList[5].SetCountDown(Singleton<EverydayRefreshData>.Instance.LastOpenCoinAdTime);
                simList[5].SetRedPoint(false);

                JuLiangUN.Instance.SendGetCoins("coin", "guankanshipin", GetCoin(20).ToString());

                // The shop red dot on NewGameManager is cleared only when no row and no free box
                // still calls for it.
                if (SearchIfRedPointExit())
                {
                    MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, false);
                }
            }, false, 3);
        }
    }

    /// <summary>
    /// Sells GetCoin(40) coins for 60 diamonds. A balance of exactly 60 passes the check and leaves
    /// 0. At level 3 this pays 230 × 40 = 9200 coins.
    /// </summary>
    public void _OnCoinBtnClick_1()
    {
        if (Singleton<GlobaldataManager>.Instance.DiamondNum >= 60)
        {
            Singleton<GlobaldataManager>.Instance.DiamondNum -= 60;
            Singleton<GlobaldataManager>.Instance.AddCoin(GetCoin(40));
            ShowTips.Instance.Show("获得金币x" + ExchangeNumber.GetCoinNum_RestOneSmallNum(GetCoin(40).ToString()));

            // DiamondNum was changed directly, so the diamond label is refreshed here by hand.
            MonoSingleton_OnlyGM<NewGameManager>.Instance.SetDiamondText();
            MonoSingleton_OnlyGM<NewGameManager>.Instance.PrizeFly(0);

            JuLiangUN.Instance.SendCostCoins("diamond", "goumaijinbi_1", "60");
            JuLiangUN.Instance.SendGetCoins("coin", "shangchenggoumai_1", GetCoin(40).ToString());
        }
        else
        {
            ShowTips.Instance.Show("钻石不足");
        }
    }

    /// <summary>
    /// Sells GetCoin(100) coins for 120 diamonds. At level 3 that is 23000 coins, about 192 per
    /// diamond against about 153 for the 60-diamond pack.
    /// </summary>
    public void _OnCoinBtnClick_2()
    {
        if (Singleton<GlobaldataManager>.Instance.DiamondNum >= 120)
        {
            Singleton<GlobaldataManager>.Instance.DiamondNum -= 120;
            Singleton<GlobaldataManager>.Instance.AddCoin(GetCoin(100));
            ShowTips.Instance.Show("获得金币x" + ExchangeNumber.GetCoinNum_RestOneSmallNum(GetCoin(100).ToString()));

            MonoSingleton_OnlyGM<NewGameManager>.Instance.SetDiamondText();
            MonoSingleton_OnlyGM<NewGameManager>.Instance.PrizeFly(0);

            JuLiangUN.Instance.SendCostCoins("diamond", "goumaijinbi_2", "120");
            JuLiangUN.Instance.SendGetCoins("coin", "shangchenggoumai_2", GetCoin(100).ToString());
        }
        else
        {
            ShowTips.Instance.Show("钻石不足");
        }
    }

    /// <summary>
    /// Ad-paid level 1 box, the paid side of free box 0. It also completes the first-visit guide in
    /// the same way as the free claim.
    /// </summary>
    public void _OnBoxBtnClick_0()
    {
        if (!CheckInternet.isConnetInternet())
        {
            ShowTips.Instance.Show("广告加载中...");
        }
        else
        {
            JuLiangUN.Instance.SendAdShow("jilishipin", "shangchengjiemian", "shangcheng_putongbaoxiang");

            MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd((bool b, int i, string s) => {
                // Clearing isFirstOpenShop makes the guide hide and the scroll unlock happen only
                // once, whichever of this callback or _OnFreeBoxBtnClick_0 runs first.
                if (Singleton<GlobaldataManager>.Instance.isFirstOpenShop)
                {
                    Singleton<GlobaldataManager>.Instance.isFirstOpenShop = false;
                    GuideManager.Instance.Hide();
                    SetScroll(true);
                }

                // GetPrize grants the contents and passes the prize list to OpenBoxEffect before
                // Show is called below.
                GetPrize(1);

                // BoxAdTime drives the row at simList[2], the same way CoinAdTime drives
                // simList[5].
                Singleton<EverydayRefreshData>.Instance.BoxAdTime--;
                Singleton<EverydayRefreshData>.Instance.LastOpenBoxAdTime = DateTime.Now;
                simList[2].SetRestTimeText(Singleton<EverydayRefreshData>.Instance.BoxAdTime, 10);
                simList[2].SetCountDown(Singleton<EverydayRefreshData>.Instance.LastOpenBoxAdTime);
                simList[2].SetRedPoint(false);

                OpenBoxEffect.Instance.Show(1, true);
                if (SearchIfRedPointExit())
                {
                    MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, false);
                }
            }, false, 1);
            
        }
    }

    /// <summary>
    /// Level 2 box for 180 diamonds. The contents are granted before the diamonds are taken. Both
    /// happen only after the balance check passes, so the balance cannot drop below zero.
    /// </summary>
    public void _OnBoxBtnClick_1()
    {
        if (Singleton<GlobaldataManager>.Instance.DiamondNum >= 180)
        {
            GetPrize(2);

            Singleton<GlobaldataManager>.Instance.DiamondNum -= 180;
            MonoSingleton_OnlyGM<NewGameManager>.Instance.SetDiamondText();

            OpenBoxEffect.Instance.Show(2, true);

            JuLiangUN.Instance.SendCostCoins("diamond", "goumaibaoxiang_1", "180");
        }
        else
        {
            ShowTips.Instance.Show("钻石不足");
        }
    }

    /// <summary>
    /// Level 3 box for 300 diamonds. Here the diamonds are taken first, then GetPrize(3) runs.
    /// </summary>
    public void _OnBoxBtnClick_2()
    {
        if (Singleton<GlobaldataManager>.Instance.DiamondNum >= 300)
        {
            Singleton<GlobaldataManager>.Instance.DiamondNum -= 300;
            MonoSingleton_OnlyGM<NewGameManager>.Instance.SetDiamondText();

            GetPrize(3);
            OpenBoxEffect.Instance.Show(3, true);

            JuLiangUN.Instance.SendCostCoins("diamond", "goumaibaoxiang_2", "300");
        }
        else
        {
            ShowTips.Instance.Show("钻石不足");
        }
    }

    /// <summary>
    /// Claims free box 0 with level 1 contents and restarts its cooldown from now.
    /// </summary>
    public void _OnFreeBoxBtnClick_0()
    {
        if (Singleton<GlobaldataManager>.Instance.isFirstOpenShop)
        {
            Singleton<GlobaldataManager>.Instance.isFirstOpenShop = false;
            GuideManager.Instance.Hide();
            SetScroll(true);
        }

        GetPrize(1);

        // Switches back to the paid button. enabled is set to true because _CountDown_0 disabled
        // the Button component when the cooldown ran out.
        free_boxBtn_0.gameObject.SetActive(false);
        boxBtn_0.gameObject.SetActive(true);
        boxBtn_0.enabled = true;

        // _Init measures the elapsed time from this stored claim time.
        Singleton<EverydayRefreshData>.Instance.FreeNormalBoxTime = DateTime.Now;
        // Sets the full 86400 s. The countdown must be started again because none is running while
        // the free button shows: _CountDown_0 unschedules itself at zero, and _Init starts none in
        // that case.
        _countTime_0 = 24 * 60 * 60;
        Util.MonoSingleton<Scheduler>.Instance.Run(_CountDown_0, 0, 1f);

        OpenBoxEffect.Instance.Show(1, true);

        // Runs after the free button is hidden, so this box no longer counts toward the red dot.
        if (SearchIfRedPointExit())
        {
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, false);
        }
    }

    /// <summary>
    /// Free level 2 box. Same steps as box 0 with a 48-hour count of 172800 s, but without the
    /// guide check.
    /// </summary>
    public void _OnFreeBoxBtnClick_1()
    {
        GetPrize(2);

        free_boxBtn_1.gameObject.SetActive(false);
        boxBtn_1.gameObject.SetActive(true);
        boxBtn_1.enabled = true;

        Singleton<EverydayRefreshData>.Instance.FreeHigherBoxTime = DateTime.Now;
        _countTime_1 = 48 * 60 * 60;
        Util.MonoSingleton<Scheduler>.Instance.Run(_CountDown_1, 0, 1f);

        OpenBoxEffect.Instance.Show(2, true);

        if (SearchIfRedPointExit())
        {
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, false);
        }
    }

    /// <summary>
    /// Free level 3 box with a 72-hour count of 259200 s; otherwise the same as the other free
    /// boxes.
    /// </summary>
    public void _OnFreeBoxBtnClick_2()
    {
        GetPrize(3);

        free_boxBtn_2.gameObject.SetActive(false);
        boxBtn_2.gameObject.SetActive(true);
        boxBtn_2.enabled = true;

        Singleton<EverydayRefreshData>.Instance.FreeSuperBoxTime = DateTime.Now;
        _countTime_2 = 72 * 60 * 60;
        Util.MonoSingleton<Scheduler>.Instance.Run(_CountDown_2, 0, 1f);

        OpenBoxEffect.Instance.Show(3, true);

        if (SearchIfRedPointExit())
        {
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, false);
        }
    }

    /// <summary>
    /// Parts ad with three tiers. Rolls 0..59 (60%) pick config index 0..2 with 4 or 5 parts;
    /// 60..94 (35%) pick index 3..5 with 3 or 4; 95..99 (5%) pick index 6..8 with 1 or 2.
    /// </summary>
    public void _OnPropBtnClick()
    {
        if (!CheckInternet.isConnetInternet())
        {
            ShowTips.Instance.Show("广告加载中...");
        }
        else
        {
            JuLiangUN.Instance.SendAdShow("jilishipin", "shangchengjiemian", "shangcheng_lingjian");

            MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd((bool bb, int i, string s) => {
                // Random.Range with int bounds excludes the maximum, so this yields 0..99 and the
                // thresholds are exact percentages.
                int randomNum_0 = GetRandomNum(0, 100);
                int randomNum_1 = 0;
                bool isNew = false;

                if (randomNum_0 < 60)
                {
                    PropsCofig _prop = GetProp(0, 3);

                    randomNum_1 = GetRandomNum(4, 6);

                    // isNew is read before GetParts adds the part, so it reflects whether the part
                    // was owned before this reward.
                    isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_prop.id);
                    Singleton<GlobaldataManager>.Instance.GetParts(_prop.id, randomNum_1, isNew);
                    MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_prop.id, isNew);
                    GetPrizePopup.Instance.ShowPrize(2, randomNum_1, _prop.id);
                }
                else if (randomNum_0 < 95)
                {
                    PropsCofig _prop = GetProp(3, 6);

                    randomNum_1 = GetRandomNum(3, 5);

                    isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_prop.id);
                    Singleton<GlobaldataManager>.Instance.GetParts(_prop.id, randomNum_1, isNew);
                    MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_prop.id, isNew);
                    GetPrizePopup.Instance.ShowPrize(2, randomNum_1, _prop.id);
                }
                else
                {
                    PropsCofig _prop = GetProp(6, 9);

                    randomNum_1 = GetRandomNum(1, 3);

                    isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_prop.id);
                    Singleton<GlobaldataManager>.Instance.GetParts(_prop.id, randomNum_1, isNew);
                    MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_prop.id, isNew);
                    GetPrizePopup.Instance.ShowPrize(2, randomNum_1, _prop.id);
                }

                // Red dots for the handbook and the part UI are recomputed after the parts change.
                Singleton<GlobaldataManager>.Instance.ReflashRedPointHandBook();
                MonoSingleton_OnlyGM<ChangePartUI>.Instance.ReflashRePoint();

                // PropAdTime drives the row at simList[1].
                Singleton<EverydayRefreshData>.Instance.PropAdTime--;
                Singleton<EverydayRefreshData>.Instance.LastOpenPropAdTime = DateTime.Now;

                simList[1].SetRestTimeText(Singleton<EverydayRefreshData>.Instance.PropAdTime, 5);
                simList[1].SetCountDown(Singleton<EverydayRefreshData>.Instance.LastOpenPropAdTime);
                simList[1].SetRedPoint(false);
                if (SearchIfRedPointExit())
                {
                    MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, false);
                }
            },false,2);
        }
    }

    /// <summary>
    /// Diamond ad paying 30 to 100 diamonds; the upper bound 101 is excluded, and each amount is
    /// equally likely.
    /// </summary>
    public void _OnDiamondBtnClick()
    {
        if (!CheckInternet.isConnetInternet())
        {
            ShowTips.Instance.Show("广告加载中...");
        }
        else
        {
            JuLiangUN.Instance.SendAdShow("jilishipin", "shangchengjiemian", "shangcheng_zuanshi");

            MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd((bool b, int i, string s) => {
                int randomNum = GetRandomNum(30, 101);

                Singleton<GlobaldataManager>.Instance.DiamondNum += randomNum;
                MonoSingleton_OnlyGM<NewGameManager>.Instance.PrizeFly(1);
                ShowTips.Instance.Show("获得钻石x" + randomNum);

                Singleton<EverydayRefreshData>.Instance.DiamondAdTime--;
                Singleton<EverydayRefreshData>.Instance.LastOpenDiamondAdTime = DateTime.Now;
                simList[0].SetRestTimeText(Singleton<EverydayRefreshData>.Instance.DiamondAdTime, 5);
                simList[0].SetCountDown(Singleton<EverydayRefreshData>.Instance.LastOpenDiamondAdTime);
                simList[0].SetRedPoint(false);
                JuLiangUN.Instance.SendGetCoins("diamond", "guankanshipin", randomNum + "");

                if (SearchIfRedPointExit())
                {
                    MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, false);
                }
            }, false, 1);
        }
    }

    /// <summary>
    /// One tick for free box 0: decrement, then display. A count of 1 shows 00:00:00, and the next
    /// call enters the ready branch, so a count of n needs n + 1 calls to unlock.
    /// </summary>
    void _CountDown_0()
    {
        if (_countTime_0 <= 0)
        {
            free_boxText_0.text = "距离下次免费：00:00:00";
            free_boxBtn_0.gameObject.SetActive(true);
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, true);
            // Only the Button component is disabled; the paid button stays visible next to the
            // now-active free button. _OnFreeBoxBtnClick_0 turns it back on.
            boxBtn_0.enabled = false;
            // Stops further ticks; a new free claim schedules this method again.
            Util.MonoSingleton<Scheduler>.Instance.Unschedule(_CountDown_0);
        }
        else
        {
            _countTime_0--;
            free_boxText_0.text = "距离下次免费：" + ExchangeNumber.ChangeTimeFormat(_countTime_0);
        }
    }

    /// <summary>
    /// Same steps as _CountDown_0, for free box 1.
    /// </summary>
    void _CountDown_1()
    {
        if (_countTime_1 <= 0)
        {
            free_boxText_1.text = "距离下次免费：00:00:00";
            free_boxBtn_1.gameObject.SetActive(true);
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, true);
            boxBtn_1.enabled = false;
            Util.MonoSingleton<Scheduler>.Instance.Unschedule(_CountDown_1);
        }
        else
        {
            _countTime_1--;
            free_boxText_1.text = "距离下次免费：" + ExchangeNumber.ChangeTimeFormat(_countTime_1);
        }
    }

    /// <summary>
    /// Same steps as _CountDown_0, for free box 2.
    /// </summary>
    void _CountDown_2()
    {
        if (_countTime_2 <= 0)
        {
            free_boxText_2.text = "距离下次免费：00:00:00";
            free_boxBtn_2.gameObject.SetActive(true);
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, true);
            boxBtn_2.enabled = false;
            Util.MonoSingleton<Scheduler>.Instance.Unschedule(_CountDown_2);
        }
        else
        {
            _countTime_2--;
            free_boxText_2.text = "距离下次免费：" + ExchangeNumber.ChangeTimeFormat(_countTime_2);
        }
    }

    /// <summary>
    /// Coin reward scaled linearly with level: (50 + 60 × level) × t. For example, level 1 with t =
    /// 10 gives 110 × 10 = 1100, and level 5 with t = 60 gives 350 × 60 = 21000.
    /// </summary>
    public int GetCoin(int t)
    {
        return (50 + 60 * Singleton<GlobaldataManager>.Instance.level) * t;
    }

    /// <summary>
    /// Wraps UnityEngine.Random.Range(int, int): min is inclusive and max exclusive, so (2, 6)
    /// yields 2..5.
    /// </summary>
    public int GetRandomNum(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }
    
    /// <summary>
    /// Draws a config index in [minIndex, maxIndex) and returns that entry from GetPropsCfg; for
    /// example, (3, 6) picks index 3, 4 or 5.
    /// </summary>
    public PropsCofig GetProp(int minIndex, int maxIndex)
    {
        int ranId = GetRandomNum(minIndex, maxIndex);
        return Singleton<GetPropsCfg>.Instance.getProp(ranId);
    }

    /// <summary>
    /// Grants one box: a coin amount fixed per level plus distinct part stacks, each sent to
    /// GlobaldataManager and ChangePartUI. The returned list holds pairs of id then count, e.g.
    /// [idA, 4, idB, 3]. This file calls it with 1, 2 and 3.
    /// </summary>
    public List<int> GetPrize(int boxLevel)
    {
        _prizeList.Clear();
        int randomNum = 0;
        // Holds the last part granted. A new draw that PropsCofig.IsEqual matches to it is thrown
        // away, so the stacks in one box differ.
        PropsCofig _equalProp = null;
        bool isNew = false;
        int new_num = 0;

        // Level 0 pays 5× coins. Rolls 0..80 (81 of 101) take index 0..2 with 2..5 parts; rolls
        // 81..100 take index 3..5 with 3 or 4 parts.
        switch (boxLevel)
        {
            case 0:
                {
                    Singleton<GlobaldataManager>.Instance.AddCoin(GetCoin(5));
                    // Loops until two distinct stacks are granted; each retry also rolls the tier
                    // again.
                    for (int i = 0; i < 2; i++)
                    {
                        // Yields 0..100 inclusive, 101 values in total.
                        randomNum = GetRandomNum(0, 101);
                        if (randomNum <= 80)
                        {
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(0, 3));
                            
                            // First stack, so there is nothing yet to compare against.
                            if(_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(2, 6);
                                
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                // Parts of this tier are added one per call, with the same isNew
                                // value on every call.
                                for (int k = 0; k < ranNum_0; k++)
                                {
                                    Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, 1, isNew);
                                    MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                }

                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                // Undoes this pass so the loop repeats it with a fresh roll; the
                                // duplicate draw is never granted.
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(2, 6);
                                
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                for (int k = 0; k < ranNum_0; k++)
                                {
                                    Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, 1, isNew);
                                    MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                }

                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                        else
                        {
                            // Middle tier: index 3..5, granted as 3 or 4 parts in one GetParts
                            // call.
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(3, 6));
                            
                            if (_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(3, 5);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(3, 5);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                    }
                    break;
                }
            case 1:
                {
                    Singleton<GlobaldataManager>.Instance.AddCoin(GetCoin(10));
                    for (int i = 0; i < 2; i++)
                    {
                        randomNum = GetRandomNum(0, 101);
                        // Level 1 pays 10× coins. Rolls 0..63 (64 of 101) take index 0..2 with
                        // 2..5 parts, 64..98 (35 of 101) take index 3..5 with 3 or 4, and 99..100
                        // (2 of 101) take index 6..8 with 1 or 2.
                        if (randomNum <= 63)
                        {
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(0, 3));

                            if (_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(2, 6);
                                
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                for (int k = 0; k < ranNum_0; k++)
                                {
                                    Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, 1, isNew);
                                    MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                }

                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                // Same retry as in level 0: the pass is repeated with a new roll.
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(2, 6);

                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                for (int k = 0; k < ranNum_0; k++)
                                {
                                    Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, 1, isNew);
                                    MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                }

                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                        else if (randomNum > 63 && randomNum <= 98)
                        {
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(3, 6));
                            
                            if (_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(3, 5);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(3, 5);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                        else
                        {
                            // Rarest tier: index 6..8, with 1 or 2 parts.
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(6, 9));
                            
                            if (_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(1, 3);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(1, 3);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                    }
                    break;
                }
            case 2:
                {
                    // Level 2 pays 30× coins. Rolls 0..40 (41 of 101) take index 0..2 with 4 or 5
                    // parts, 41..90 (50 of 101) take index 3..5 with 3 or 4, and 91..100 (10 of
                    // 101) take index 6..8 with 1 or 2.
                    Singleton<GlobaldataManager>.Instance.AddCoin(GetCoin(30));
                    for (int i = 0; i < 2; i++)
                    {
                        randomNum = GetRandomNum(0, 101);
                        if (randomNum <= 40)
                        {
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(0, 3));

                            if (_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(4, 6);
                                
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                // At this level, only a first stack from the lowest tier is added
                                // one part per call. A second stack from that tier goes through
                                // the single GetParts call below.
                                for (int k = 0; k < ranNum_0; k++)
                                {
                                    Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, 1, isNew);
                                    MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                }

                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(4, 6);

                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);

                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                        else if (randomNum > 40 && randomNum <= 90)
                        {
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(3, 6));
                            
                            if (_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(3, 5);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(3, 5);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                        else
                        {
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(6, 9));
                            
                            if (_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(1, 3);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);

                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(1, 3);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                    }
                    break;
                }
            case 3:
                {
                    // Level 3 pays 60× coins plus one guaranteed single part from index 6..8, then
                    // one more stack. Rolls 0..70 (71 of 101) take index 3..5 with 3 or 4 parts;
                    // the rest take index 6..8 with 1 or 2.
                    Singleton<GlobaldataManager>.Instance.AddCoin(GetCoin(60));

                    PropsCofig _prop_0 = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(6, 9));
                    _equalProp = _prop_0;
                    isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                    Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, 1, isNew);
                    MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                    _prizeList.Add(_equalProp.id);
                    _prizeList.Add(1);
                    if (isNew) new_num++;

                    // One extra draw. _equalProp already holds the guaranteed part, so a draw that
                    // IsEqual reports equal to it is rerolled.
                    for (int i = 0; i < 1; i++)
                    {
                        randomNum = GetRandomNum(0, 101);
                        if (randomNum <= 70)
                        {
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(3, 6));
                            
                            if (_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(3, 5);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(3, 5);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                        else
                        {
                            PropsCofig _prop = Singleton<GetPropsCfg>.Instance.getProp(GetRandomNum(6, 9));
                            
                            if (_equalProp == null)
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(1, 3);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                            else if (PropsCofig.IsEqual(_equalProp, _prop))
                            {
                                i--;
                            }
                            else
                            {
                                _equalProp = _prop;
                                int ranNum_0 = GetRandomNum(1, 3);
                                isNew = Singleton<GlobaldataManager>.Instance.CheckIsNew(_equalProp.id);
                                Singleton<GlobaldataManager>.Instance.GetParts(_equalProp.id, ranNum_0, isNew);
                                MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(_equalProp.id, isNew);
                                _prizeList.Add(_equalProp.id);
                                _prizeList.Add(ranNum_0);
                                if (isNew) new_num++;
                            }
                        }
                    }
                    break;
                }
        }
        // Red dots are recomputed once after all grants. The pairs then go to OpenBoxEffect, which
        // the callers show afterwards.
        Singleton<GlobaldataManager>.Instance.ReflashRedPointHandBook();
        MonoSingleton_OnlyGM<ChangePartUI>.Instance.ReflashRePoint();
        OpenBoxEffect.Instance.SetProps(_prizeList);
        return _prizeList;
    }

    /// <summary>
    /// Called with true once the first-visit guide is finished.
    /// </summary>
    public void SetScroll(bool b)
    {
        scrollRect.enabled = b;
    }

    /// <summary>
    /// Returns true only when nothing in the shop still calls for the red dot: no row in simList
    /// has an active redPoint, and none of the three free box buttons is showing. Rows without a
    /// redPoint are skipped. Callers clear NewGameManager's red point 0 only on true.
    /// </summary>
    public bool SearchIfRedPointExit()
    {
        for (int i = 0; i < simList.Count; i++)
        {
            if (simList[i].redPoint != null)
            {
                if (simList[i].redPoint.activeSelf == true)
                {
                    return false;
                }
            }
        }

        // Reached only when no row has an active red point, so the free box buttons decide the
        // result.
        if (!free_boxBtn_0.gameObject.activeSelf &&
            !free_boxBtn_1.gameObject.activeSelf &&
            !free_boxBtn_2.gameObject.activeSelf)
        {
            return true;
        }

        return false;
    }
}
