/*
 * Shows one shop item's state: on Start it reads per-category counters from EverydayRefreshData,
 * shows remaining daily ad uses against a fixed cap and a coin prize from ShopPage.GetCoin, and
 * for ad categories starts a one-minute cooldown measured from the last open time. A Scheduler
 * callback ticks every second, updating the button label, until the time reaches zero. It then
 * re-enables the button, shows red points and unschedules itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Util;


public class ShopItemMgr: MonoBehaviour
{
    public Button btn;
    public Text btnText;
    public Text restTimeText;
    public Text prizeText;
    public GameObject cdGo;
    public ShopCategory category;

    public GameObject redPoint;
    
    void Start()
    {
        var timer = EverydayRefreshData.Instance;
        var b = timer.IsNewDay;//是否是新的一天
        _Init();
    }

    private void _Init()
    {
        switch (category)
        {
            case ShopCategory.Coin:
                SetRestTimeText(EverydayRefreshData.Instance.CoinAdTime, 5);
                SetPrizeText(ExchangeNumber.GetCoinNum_RestOneSmallNum(MonoSingleton_OnlyGM<ShopPage>.Instance.GetCoin(20).ToString()));
                SetCountDown(EverydayRefreshData.Instance.LastOpenCoinAdTime);
                break;
            // Coin_1 and Coin_2 only show a prize; they have no use count and no cooldown.
            case ShopCategory.Coin_1:
                SetPrizeText(ExchangeNumber.GetCoinNum_RestOneSmallNum(MonoSingleton_OnlyGM<ShopPage>.Instance.GetCoin(40).ToString()));
                break;
            case ShopCategory.Coin_2:
                SetPrizeText(ExchangeNumber.GetCoinNum_RestOneSmallNum(MonoSingleton_OnlyGM<ShopPage>.Instance.GetCoin(100).ToString()));
                break;
            case ShopCategory.Diamond:
                SetRestTimeText(EverydayRefreshData.Instance.DiamondAdTime, 5);;
                SetCountDown(EverydayRefreshData.Instance.LastOpenDiamondAdTime);
                break;
            case ShopCategory.Prop:
                SetRestTimeText(EverydayRefreshData.Instance.PropAdTime, 5);
                SetCountDown(EverydayRefreshData.Instance.LastOpenPropAdTime);
                break;
            case ShopCategory.box:
                // Box allows 10 uses, while the other ad categories allow 5.
                SetRestTimeText(EverydayRefreshData.Instance.BoxAdTime, 10);
                SetCountDown(EverydayRefreshData.Instance.LastOpenBoxAdTime);
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// For example, restTime 3 and totalTime 5 shows "剩余次数 3/5" and leaves the button interactable.
    /// Zero uses make it non-interactable, which later stops SetCountDown from starting a timer.
    /// </summary>
    public void SetRestTimeText(int restTime, int totalTime)
    {
       if(restTimeText == null)
           return;
        restTimeText.text = "剩余次数 " + restTime + "/" + totalTime;
        if (restTime == 0)
        {
            btn.interactable = false;
            return;
        }

        btn.interactable = true;
    }

    public void SetBtnText(string s)
    {
        if(btnText == null)
            return;
        btnText.text = s + "后免费";
    }
    
    public void SetPrizeText(string s)
    {
        if (prizeText == null)
            return;
        prizeText.text = s;
    }

    public void ShowCdGo(bool b)
    {
        if(cdGo == null)
            return;
        cdGo.SetActive(b);
    }

    /// <summary>
    /// Runs after SetRestTimeText in _Init, so it sees the daily-cap state. If beginTime was 20
    /// seconds ago, _countDown is 60 - 20 = 40. If beginTime was over a minute ago, the value is
    /// negative and the first tick completes at once.
    /// </summary>
    public void SetCountDown(DateTime beginTime)
    {
        if(restTimeText == null)
            return;
        if (btn.interactable == false)
            return;
        var nowT = DateTime.Now.Subtract(beginTime);
        _countDown = 1 * 60 - (int) nowT.TotalSeconds;
        MonoSingleton<Scheduler>.Instance.Run(_CountDown, 0f, 1f, false);
    }

    /// <summary>
    /// Seconds left in the cooldown, written by SetCountDown and consumed by _CountDown.
    /// </summary>
    private int _countDown;

    /// <summary>
    /// The cooldown toggles btn.enabled, which is separate from the interactable flag used for the
    /// daily cap. The counter is decremented before formatting, so a 40-second start first shows
    /// 39.
    /// </summary>
    void _CountDown()
    {
        if (_countDown <= 0)
        {
            btnText.text = "免费领取";
           SetRedPoint(true);
            ShowCdGo(false);
            //设置界面按钮
            btn.enabled = true;
            MonoSingleton<Scheduler>.Instance.Unschedule(_CountDown);
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(0, true);
        }
        else
        {
            //显示cd图片
            ShowCdGo(true);
            btn.enabled = false;
            _countDown -= 1;
            //消耗1秒
            SetBtnText(ExchangeNumber.ChangeTimeFormatInMinute(_countDown));
        }
    }

    public void SetRedPoint(bool b)
    {
        redPoint?.SetActive(b);
    }
}
