/*
 * Runs the seven-day login reward. Init picks a week row and a day slot from loginDay and
 * lastLoginDay, and marks each LoginItem as got, claimable or upcoming. It also remembers today's
 * cell and prize. Claiming through the get button or a reward ad stamps today's date and
 * increments loginDay. It then calls GetPrize, which grants diamonds, a box or parts depending on
 * the value's range. Init runs once in Start, so the strip reflects the state when the popup's
 * scene started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Util;

public class LoginPopup : PopupManager
{
    public Button getBtn;
    public Button adBtn;
    public Sprite box_0;
    public Sprite box_1;
    public Sprite box_2;


    
    
    public List<LoginItem> liList;

    private LoginItem _curCangetLoginItem;

    private int _curPrizeNum;
    public GameObject curShowEffect;
    /// <summary>
    /// Four weeks of seven prizes, read as [weekIndex][dayIndex] with the LoginItem encoding: 60,
    /// 80 and 100 are diamonds, and 0 to 3 are box indexes.
    /// </summary>
    private int[][] _prizesArray;

    public static LoginPopup Instance;
    public bool canGetPrize;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        _prizesArray = new int[][]
        {
            new int[] {60, 2, 80, 100, 2, 100, 3},
            new int[] {60,0, 80, 0, 80,100,1},
            new int[] {0, 80, 0, 80, 80, 100,1},
            new int[] {80, 0, 80,1, 80, 100,3}
        };
        
        getBtn.onClick.AddListener(_OnGetBtnClick);
        adBtn.onClick.AddListener(_OnAdBtnClick);
    }

    private void Start()
    {
        Init();
        // Init runs before the object is deactivated, so the red point and buttons are set even if
        // the popup is never opened.
        gameObject.SetActive(false);
    }

    public override void Show()
    {
        // The effect is hidden while the popup opens and returned after 0.5 s.
        curShowEffect?.SetActive(false);
        base.Show();
        Scheduler.Instance.RunOnce(() =>
        {
            curShowEffect?.SetActive(true);
        }, 0.5f);
        
    }

    public override void Hide()
    {
        curShowEffect?.SetActive(false);
        base.Hide();
    }

    private void _OnGetBtnClick()
    {
        Singleton<GlobaldataManager>.Instance.lastLoginDay = DateTime.Now.ToShortDateString();
        // loginDay is incremented before GetPrize, and Init relies on that: after a claim, the
        // claimed slot is loginDay - 1. The item reference used below is set only by Init.
        Singleton<GlobaldataManager>.Instance.loginDay++;
        GetPrize(_curPrizeNum);
        _curCangetLoginItem.SetHasGot();
        getBtn.gameObject.SetActive(false);
        adBtn.gameObject.SetActive(false);
        MainPage.Instance.redPoints[0].SetActive(false);
         gameObject.SetActive(false);
    }

    private void _OnAdBtnClick()
    {
        if (!CheckInternet.isConnetInternet())
        {
            ShowTips.Instance.Show("广告加载中...");
            return;
        }
        JuLiangUN.Instance.SendAdShow("jilishipin", "jianglifanbei", "denglujianglifanbei");
        AdvertManager.Instance.CreateRewardAd((b, i, s) =>
        {
            
            Singleton<GlobaldataManager>.Instance.lastLoginDay = DateTime.Now.ToShortDateString();
            Singleton<GlobaldataManager>.Instance.loginDay++;
            // The ad button is shown only for values above 10, so the doubled value stays a
            // diamond amount; 80 grants 160.
            GetPrize(_curPrizeNum * 2);
            _curCangetLoginItem.SetHasGot();
            getBtn.gameObject.SetActive(false);
            adBtn.gameObject.SetActive(false);
            MainPage.Instance.redPoints[0].SetActive(false);
            gameObject.SetActive(false);
        }, false, 2);
    }

    /// <summary>
    /// Ranges match LoginItem.SetPrizeText; every branch ends with canGetPrize false.
    /// </summary>
    public void GetPrize(int prizeNum)
    {
        if (prizeNum > 10)
        {
            Singleton<GlobaldataManager>.Instance.DiamondNum += prizeNum;
            NewGameManager.Instance.SetDiamondText();
            NewGameManager.Instance.PrizeFly(1);
            ShowTips.Instance.Show("获得钻石x" + prizeNum);
            JuLiangUN.Instance.SendGetCoins("diamond","denglujiangli",prizeNum.ToString());
        }else if (prizeNum <= 3)
        {
            ShopPage.Instance.GetPrize(prizeNum);
            OpenBoxEffect.Instance.Show(_curPrizeNum,false);
        }
        else
        {
            // Values 4 to 10 grant that many of one part from ShopPage.GetProp(6, 9), then refresh
            // the handbook and part red points.
            var partsData = ShopPage.Instance.GetProp(6, 9);
            var showRepoint = Singleton<GlobaldataManager>.Instance.CheckIsNew(partsData.id);
            Singleton<GlobaldataManager>.Instance.GetParts(partsData.id, prizeNum, showRepoint, 1);
            ChangePartUI.Instance.GetParts(partsData.id, showRepoint);
            GetPrizePopup.Instance.ShowPrize(2, prizeNum, partsData.id);
            
            Singleton<GlobaldataManager>.Instance.ReflashRedPointHandBook();
            ChangePartUI.Instance.ReflashRePoint();
        }
        
        canGetPrize = false;
    }

    public void Init()
    {
        // Weeks cycle through the four rows: loginDay 9 gives 9 / 7 = 1, row 1.
        var weekIndex = Singleton<GlobaldataManager>.Instance.loginDay / 7 %4;
        int  dayIndex;
        // Before today's claim, loginDay % 7 is the slot to claim. After it, loginDay is already
        // incremented, so loginDay - 1 is the claimed slot, wrapped to 6 when loginDay is 0.
        if (Singleton<GlobaldataManager>.Instance.lastLoginDay != DateTime.Now.ToShortDateString())
        {
            dayIndex = Singleton<GlobaldataManager>.Instance.loginDay % 7;
        }
        else
        {
            dayIndex = (Singleton<GlobaldataManager>.Instance.loginDay - 1) % 7;
            if (dayIndex < 0)
                dayIndex += 7;
            
        }

        // If today's claim finished a week, loginDay / 7 already points to the next row, and
        // stepping back keeps the finished week on screen. For example, loginDay 14 gives slot 6
        // and row 2 - 1 = 1, and row 0 wraps to 3.
        if (Singleton<GlobaldataManager>.Instance.lastLoginDay == DateTime.Now.ToShortDateString() && dayIndex == 6)
        {
            weekIndex-- ;
            if (weekIndex < 0)
            {
                weekIndex += 4;
            }
            Debug.Log(weekIndex);
        }
        

        // Each row has seven entries, so liList may hold at most seven items.
        for (var i = 0; i < liList.Count; i++)
        {
            if (i < dayIndex)
            {
                liList[i].SetPrizeText(_prizesArray[weekIndex][i]);
                liList[i].SetHasGot();
            }
            else if (i == dayIndex)
            {
                 if (Singleton<GlobaldataManager>.Instance.lastLoginDay != DateTime.Now.ToShortDateString())
                {
                        liList[i].SetPrizeText(_prizesArray[weekIndex][i]);
                        liList[i].SetCanClick();
                        canGetPrize = true;
                        _curCangetLoginItem = liList[i];
                        _curPrizeNum = _prizesArray[weekIndex][i];
                        // Only diamond prizes offer the doubling ad.
                        if (_curPrizeNum > 10)
                        {
                            adBtn.gameObject.SetActive(true);
                        }
                        else
                        {
                            adBtn.gameObject.SetActive(false);
                        }
                        MainPage.Instance.redPoints[0].SetActive(true);
                    
                   
                }
                else
                {
                    liList[i].SetPrizeText(_prizesArray[weekIndex][i]);
                    liList[i].SetHasGot();
                    adBtn.gameObject.SetActive(false);
                    getBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                liList[i].SetPrizeText(_prizesArray[weekIndex][i]);
                liList[i].SetWillBeClick();
            }
        }
    }
}
