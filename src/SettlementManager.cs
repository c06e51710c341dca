/*
 * Shows the end-of-match result panel and pays out its reward. ShowWin or ShowLose is called with
 * the final length, rank, kills and stars. It counts the game, computes the coin reward from the
 * player's level, fills the win or lose panel, wires its two buttons, schedules the panel
 * animation and stores the match figures in private fields. The buttons then read those fields:
 * OnBtnClick pays the plain reward, and OnAdBtnClick shows a rewarded ad and pays a multiplied
 * one. Each path sends analytics first and ends by loading the NewMain scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Util;

public class SettlementManager : MonoBehaviour
{
    public NoNetTips noNetTips;

    public GameObject win;
    public GameObject lose;

    /// <summary>
    /// Coin reward for this match, set by ShowWin or ShowLose; it stays zero until one of them
    /// runs, so the button handlers depend on that order.
    /// </summary>
    private long _getCoin;
    private int _getStar;

    public Text winLenTxt;
    public Text winRankTxt;
    public Text winKillNumTxt;
    public Text winGarageLevelTxt;
    public Text winCoinNumTxt;

    public Text loseLenTxt;
    public Text loseRankTxt;
    public Text loseKillNumTxt;
    public Text loseGarageLevelTxt;
    public Text loseCoinNumTxt;
    public List<GameObject> loseStarList;

    /// <summary>
    /// Result label sent in the end-of-play report: "success" after ShowWin and "fail" after
    /// ShowLose.
    /// </summary>
    private string _result;
    private int _rank;
    private int _kill;
    private int _length;

    void Start()
    {

    }

    void OnEnable()
    {

    }

    /// <summary>
    /// Without a connection it only shows the no-network tip and returns, before any report or ad.
    /// Reports go out before the ad is requested, and the reward is granted inside the ad callback.
    /// </summary>
    public void OnAdBtnClick()
    {
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        if (!CheckInternet.isConnetInternet())
        {
            noNetTips.ShowNoNetTips();
            return;
        }
        JuLiangUN.Instance.SendAdShow("jilishipin", "jiesuanjiangli");
        // The ad reward multiplies coins by stars and then doubles them, and gives three stars per
        // earned star. For example, 400 coins with 3 stars gives 400×3×2 = 2400 coins and 9 stars;
        // with 0 stars both are 0.
        JuLiangUN.Instance.SendGetCoins("coin", "jiesuan_shuangbei", (_getCoin * _getStar * 2).ToString()); //获取金币
        JuLiangUN.Instance.SendGetCoins("star", "jiesuan_shuangbei", (_getStar * 3).ToString());

        JuLiangUN.Instance.SendEndPlay(Singleton<GetGameSceneCfg>.Instance.GetSceneName(Singleton<GlobaldataManager>.Instance.sceneLevel), Singleton<GlobaldataManager>.Instance.sceneLevel.ToString(), _result, (int)(Global.Instance.UseTime), _rank, _kill, _getStar * 3, _length, Global.Instance.DieTime, (_getCoin * _getStar * 2).ToString(), Global.instance.ReBirthTime, Global.instance.GetModeName());

        MaiDian_Fight("doublewin");
        ClickAD();

        // The callback credits the coins and stars to GlobaldataManager and then loads NewMain;
        // the casts turn the long and the int into unsigned values for AddCoin.
        MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd(delegate (bool b, int i, string s)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
            Singleton<GlobaldataManager>.Instance.AddCoin((ulong)_getCoin * (uint)_getStar * 2);
            Singleton<GlobaldataManager>.Instance.starNum += _getStar * 3;
            SceneManager.LoadScene("NewMain");
        }, false, 3);
    }

    /// <summary>
    /// Pays exactly the figures computed by ShowWin or ShowLose. It sends the same reports as the
    /// ad path, but with the plain amounts and the "win" fight state.
    /// </summary>
    public void OnBtnClick()
    {

        JuLiangUN.Instance.SendGetCoins("coin", "jiesuan_putong", _getCoin.ToString()); //获取金币
        JuLiangUN.Instance.SendGetCoins("star", "jiesuan_putong", _getStar.ToString());

        JuLiangUN.Instance.SendEndPlay(Singleton<GetGameSceneCfg>.Instance.GetSceneName(Singleton<GlobaldataManager>.Instance.sceneLevel), Singleton<GlobaldataManager>.Instance.sceneLevel.ToString(), _result, (int)(Global.Instance.UseTime), _rank, _kill, _getStar, _length, Global.Instance.DieTime, _getCoin.ToString(), Global.instance.ReBirthTime, Global.instance.GetModeName());

        MaiDian_Fight("win"); //活动量埋点：战斗信息

        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);

        // Credited before LoadScene so the new scene reads the updated totals.
        Singleton<GlobaldataManager>.Instance.AddCoin((ulong)_getCoin);
        Singleton<GlobaldataManager>.Instance.starNum += _getStar;
        SceneManager.LoadScene("NewMain");
    }

    /// <summary>
    /// Same flow as ShowLose, but for the win panel, which has no star icons to toggle.
    /// </summary>
    public void ShowWin(int finalLen, int rank, int killNum, int getStarNum)
    {
        Singleton<GlobaldataManager>.Instance.playerGameCount += 1; //玩家游戏场次+1

        // The level's base coin amount is scaled by 0.2 plus 0.2 per star. Base 500 with 3 stars
        // gives 500×0.8 = 400, and with 0 stars gives 100; the long cast drops any fraction.
        _getCoin = Singleton<GetSettlementCoinCfg>.Instance.GetCoinNum(Singleton<GlobaldataManager>.Instance.level);
        _getStar = getStarNum;
        _getCoin = (long)(_getCoin * (0.2f + 0.2f * _getStar));
        winRankTxt.text = "排名：" + rank.ToString();
        winKillNumTxt.text = "击杀：" + killNum.ToString();
        winLenTxt.text = finalLen.ToString() + "米";

        winCoinNumTxt.text = ExchangeNumber.GetCoinNum(_getCoin.ToString());
        // A stored level of 0 is shown as level 1.
        winGarageLevelTxt.text = "合成库" +
            (Singleton<GlobaldataManager>.Instance.level + 1) + "级";
        win.SetActive(true);
        lose.SetActive(false);
        Transform t2 = win.transform.Find("Button02");
        Transform t1 = win.transform.Find("Button01");
        t2.GetComponentInChildren<Text>().text = "获取" + getStarNum * 3 + "颗星\n和"
            + 2 * getStarNum + "倍金币";

        t2.GetComponent<Button>().onClick.AddListener(OnAdBtnClick);
        t1.GetComponent<Button>().onClick.AddListener(OnBtnClick);
        // RunOnce plays the "Settlement01" animation 4.5 seconds after the panel is shown.
        MonoSingleton<Scheduler>.Instance.RunOnce(delegate ()
        {
            win.GetComponent<Animator>().Play("Settlement01");
        }, 4.5f, false);
        _result = "success";
        _rank = rank;
        _kill = killNum;
        _length = finalLen;
        // A new best length replaces maxLength, and maxLenKeeper takes the first name returned by
        // GetAINameCfg.GetNames(1).
        if (finalLen > Singleton<GlobaldataManager>.Instance.maxLength)
        {
            Singleton<GlobaldataManager>.Instance.maxLength = finalLen;
            Singleton<GlobaldataManager>.Instance.maxLenKeeper = Singleton<GetAINameCfg>.Instance.GetNames(1)[0];
        }
        // Logs the ad exposure as soon as the panel appears; ClickAD logs the matching click when
        // the ad button is pressed.
        ExposeAD();
    }

    public void ShowLose(int finalLen, int rank, int killNum, int getStarNum)
    {
        Singleton<GlobaldataManager>.Instance.playerGameCount += 1; //玩家游戏场次+1

        _getCoin = Singleton<GetSettlementCoinCfg>.Instance.GetCoinNum(Singleton<GlobaldataManager>.Instance.level);
        _getStar = getStarNum;
        _getCoin = (long)(_getCoin * (0.2f + 0.2f * _getStar));
        loseRankTxt.text = "排名：" + rank.ToString();
        loseKillNumTxt.text = "击杀：" + killNum.ToString();
        loseLenTxt.text = finalLen.ToString() + "米";
        loseCoinNumTxt.text = ExchangeNumber.GetCoinNum(_getCoin.ToString());
        loseGarageLevelTxt.text = "合成库" + (Singleton<GlobaldataManager>.Instance.level + 1)
            + "级";
        // Activates the first getStarNum star icons and hides the rest. With three icons and 2
        // stars, icons 0 and 1 show and icon 2 hides; more stars than icons shows them all.
        for (int i = 0; i < loseStarList.Count; i++)
        {
            if (i < getStarNum)
            {
                loseStarList[i].SetActive(true);
            }
            else
            {
                loseStarList[i].SetActive(false);
            }
        }
        win.SetActive(false);
        lose.SetActive(true);
        Transform t2 = lose.transform.Find("Button02");
        Transform t1 = lose.transform.Find("Button01");

        t2.GetComponentInChildren<Text>().text = "获取" + getStarNum * 3 +
            "颗星\n和" + 2 * getStarNum + "倍金币";
        t2.GetComponent<Button>().onClick.AddListener(OnAdBtnClick);
        t1.GetComponent<Button>().onClick.AddListener(OnBtnClick);
        MonoSingleton<Scheduler>.Instance.RunOnce(delegate ()
        {
            lose.GetComponent<Animator>().Play("Settlement01");
        }, 4.5f, false);
        _result = "fail";
        _rank = rank;
        _kill = killNum;
        _length = finalLen;
        if (finalLen > Singleton<GlobaldataManager>.Instance.maxLength)
        {
            Singleton<GlobaldataManager>.Instance.maxLength = finalLen;
            Singleton<GlobaldataManager>.Instance.maxLenKeeper = Singleton<GetAINameCfg>.Instance.GetNames(1)[0];
        }
        ExposeAD();
    }

    /// <summary>
    /// Sends the fight report: the mode as GameModel + 1, the given fight state, and the stored
    /// rank, kills and stars. It also sends the player's login day, timestamp, game count, level
    /// (passed twice), car level, coins and stars.
    /// </summary>
    void MaiDian_Fight(string fightstate) //活动量埋点：战斗信息
    {
        ALislsUN.Instance.SendFightInfo(((int)Global.instance.GameModel + 1).ToString(),
                                    fightstate,
                                    _rank.ToString(),
                                    _kill.ToString(),
                                    _getStar.ToString(),
                                    Singleton<GlobaldataManager>.Instance.firstLoginDay,
                                    Singleton<GlobaldataManager>.Instance.currentTimeStamp,
                                    Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(),
                                    Singleton<GlobaldataManager>.Instance.level.ToString(),
                                    Singleton<GlobaldataManager>.Instance.level.ToString(),
                                    Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(),
                                    Singleton<GlobaldataManager>.Instance.coinNum,
                                    Singleton<GlobaldataManager>.Instance.starNum.ToString());
    }

    /// <summary>
    /// Both ad logs share their arguments except the fourth, which is "exposure" here and "click"
    /// in ClickAD.
    /// </summary>
    void ExposeAD()  //广告曝光
    {
        ALislsUN.Instance.SendAdLogInfo(
            "chuanshanjia",
            "video",
            "battle",
            "exposure",
            Singleton<GlobaldataManager>.Instance.firstLoginDay,
            Singleton<GlobaldataManager>.Instance.currentTimeStamp,
            Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(),
            Singleton<GlobaldataManager>.Instance.level.ToString(),
            Singleton<GlobaldataManager>.Instance.level.ToString(),
            Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(),
            Singleton<GlobaldataManager>.Instance.coinNum,
            Singleton<GlobaldataManager>.Instance.starNum.ToString());
    }

    void ClickAD()  //广告点击
    {
        ALislsUN.Instance.SendAdLogInfo(
            "chuanshanjia",
            "video",
            "battle",
            "click",
            Singleton<GlobaldataManager>.Instance.firstLoginDay,
            Singleton<GlobaldataManager>.Instance.currentTimeStamp,
            Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(),
            Singleton<GlobaldataManager>.Instance.level.ToString(),
            Singleton<GlobaldataManager>.Instance.level.ToString(),
            Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(),
            Singleton<GlobaldataManager>.Instance.coinNum,
            Singleton<GlobaldataManager>.Instance.starNum.ToString());
    }
}
