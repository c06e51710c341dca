/*
 * Runs a seven-slot daily login reward panel whose state lives in the GlobaldataManager singleton.
 * On Start, _Init compares loginDay and the stored last login date with today's short date string
 * to mark each slot as already got, claimable or upcoming. Show swaps the third and seventh slots
 * back to coin icons once the first week is over, pops the frame, and then pulses the claimable
 * slot and moves the shared effect object onto it. A claim goes through ShowGetCoinTips, which
 * stores the amount in _curPrizeNum, and then the confirm button, which advances loginDay, records
 * today's date, adds the coins and returns to the main panel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class DailyLoginManager : UIModule
{
    /// <summary>
    /// Scaled by the pop animation in Show and the shrink animation in Hide.
    /// </summary>
    public Transform frame;      //更换虚线框内容
    public Sprite top_1;
    public Sprite top_2;
    public Sprite top_3;
    public Sprite bottom_1;
    public Sprite bottom_2;
    public Sprite bottom_3;
    public Sprite middle_1;
    public Sprite middle_2;
    public Sprite middle_3;
    /// <summary>
    /// A single object that is reparented onto whichever slot gets highlighted; Hide deactivates
    /// it.
    /// </summary>
    public GameObject effect;       //光圈与扫光
    public GameObject getCoinTips;  //领取金币提示
    public Button tipsConfirmBtn;   //领取金币提示按钮
    /// <summary>
    /// Index i is day i + 1 of the cycle, and Show and _Init address indices 2 and 6 directly, so
    /// the list order matters.
    /// </summary>
    public List<LoginPrizeItem> lpiList;    //登录奖励列表
    public string textColor = "E6D5C8FF";
    
    /// <summary>
    /// Written by ShowGetCoinTips and credited by OnTipsConfirmBtnClick, so ShowGetCoinTips has to
    /// run first or the previous amount (initially 0) is added.
    /// </summary>
    int _curPrizeNum = 0;   //当前领取的金币数
    
    #region 生命周期方法
    public override void Awake()
    {
        base.Awake();   //UIModule Awake
        tipsConfirmBtn.onClick.AddListener(OnTipsConfirmBtnClick);
    }
    
    
    void Start()
    {
        getCoinTips.SetActive(false);
        // Slot states are computed once here; Show does not recompute them.
        _Init();
    }
    public override void Show()
    {
        // True once loginDay passes 7, or when it is exactly 7 and the last claim was on an
        // earlier day. For example, loginDay 7 with lastLoginDay yesterday swaps the icons, but
        // loginDay 7 claimed today keeps the car icons.
        if (Singleton<GlobaldataManager>.Instance.loginDay > 7 || 
            (Singleton<GlobaldataManager>.Instance.loginDay == 7 && 
             Singleton<GlobaldataManager>.Instance.lastLoginDay != System.DateTime.Now.ToShortDateString()))
        {
            for (int j = 0; j < lpiList.Count; j++)
            {
                if (j == 2)
                {
                    // Find relies on these exact child names; if a child is missing, Find returns
                    // null and the gameObject access throws.
                    lpiList[j].transform.Find("Prize/Prize").gameObject.SetActive(true);
                    lpiList[j].transform.Find("Prize/car_11").gameObject.SetActive(false);                    //设置领取完变成金币图标
                    lpiList[j].transform.Find("PrizeText").gameObject.SetActive(true);
                    
                }
                if (j == 6)
                {
                    lpiList[j].transform.Find("Prize/Prize").gameObject.SetActive(true);
                    lpiList[j].transform.Find("Prize/car_12").gameObject.SetActive(false);                   //设置领取完变成金币图标
                    lpiList[j].transform.Find("PrizeText").gameObject.SetActive(true);
                }
                
            }
        }
       

        base.Show();    //exec UIModule Show
       
        // The frame scales to 1.05 over 0.1 s and then back to 1 over 0.1 s, and highlighting runs
        // only in the inner callback, after the frame settles.
        frame.DOScale(Vector3.one * 1.05f, 0.1f).onComplete = () =>
        {
            frame.DOScale(Vector3.one, 0.1f).onComplete = () =>
            {
                // Every claimable slot is pulsed, but the single effect object is reparented on
                // each pass, so it ends on the last claimable slot.
                if (Singleton<GlobaldataManager>.Instance.loginDay > 7)     //大于等于第8天则开启所有可领取玩家的奖励
                {
                    for (int i = 0; i < lpiList.Count; i++)
                    {
                        if (lpiList[i].state == LoginPrizeState.canGet)
                        {
                            // Declared inside the loop body, so each callback captures its own
                            // slot rather than the shared loop index.
                            var slot = lpiList[i].transform;
                            if (slot.Find("Prize") != null)
                            {
                                //可领取的奖励物体提示缩放动画
                                slot.Find("Prize").DOScale(Vector3.one * 1.2f, 0.1f).onComplete = () =>
                                {
                                    slot.Find("Prize").DOScale(Vector3.one, 0.15f);
                                };
                                effect.transform.SetParent(lpiList[i].transform);
                                effect.transform.localPosition = Vector3.zero;
                                effect.SetActive(true);
                            }
                        }
                    }
                    return;
                }
                for (int i = 0; i < lpiList.Count; i++)
                {
                    if (lpiList[i].state == LoginPrizeState.canGet)
                    {
                        // Indices 2 and 6 get neither the pulse nor the effect.
                        switch (i)          //判断哪张可领取券
                        {
                            case 2: case 6: //第三 第七
                                break;
                            default:
                            {
                                var slot = lpiList[i].transform;
                                if (slot.Find("Prize") != null)
                                {
                                    //可领取的奖励物体提示缩放动画
                                    slot.Find("Prize").DOScale(Vector3.one * 1.2f, 0.1f).onComplete = () =>
                                    {
                                        slot.Find("Prize").DOScale(Vector3.one, 0.15f);
                                    };
                                    effect.transform.SetParent(lpiList[i].transform);
                                    effect.transform.localPosition = Vector3.zero;
                                    effect.SetActive(true);
                                }
                                break;
                            }
                         }
                            
                        
                      
                        // Leaves the loop at the first claimable slot, so at most one slot is
                        // highlighted during the first week.
                        break;
                    }
                }
            };
        };
    }
    //两个缩放动画
    public override void Hide()
    {
        // Shrinks the frame to zero over 0.1 s, then restores its scale instantly so the next Show
        // starts from normal size; base.Hide runs only after that.
        frame.DOScale(Vector3.zero, 0.1f).onComplete = () =>
        {
            frame.DOScale(Vector3.one, 0).onComplete = () =>
            {
                effect.SetActive(false);
                base.Hide();
            };
        };
    }
    #endregion
    
    #region 私有方法
    /// <summary>
    /// 显示领取金币提示
    /// </summary>
    public void ShowGetCoinTips(int coinNum)
    {
        _curPrizeNum = coinNum;
        getCoinTips.transform.Find("coinText").GetComponent<Text>().text = ExchangeNumber.GetCoinNum(coinNum.ToString());
        getCoinTips.SetActive(true);
    }
    /// <summary>
    /// 领取金币提示按钮回调
    /// </summary>
    public void OnTipsConfirmBtnClick()
    {
        // The flag, the incremented loginDay and today's date together make the next _Init mark
        // today's slot as got.
        Singleton<GlobaldataManager>.Instance.todayHasGotPrize = true;
        Singleton<GlobaldataManager>.Instance.loginDay++;
        Singleton<GlobaldataManager>.Instance.lastLoginDay = System.DateTime.Now.ToShortDateString();
        Singleton<GlobaldataManager>.Instance.AddCoin((ulong) _curPrizeNum);
        getCoinTips.SetActive(false);
        // Calls base.Hide directly, so this class's shrink animation and effect deactivation do
        // not run.
        base.Hide();
        MyGameManager.Instance.mainMgr.Show();
        MyGameManager.Instance.mainMgr.SetCoinTxt();
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void _Init()
    {
        // If not claimed today, the index is loginDay % 7, so loginDay 3 makes slot 3 claimable
        // and slots 0 to 2 got. If claimed today, it is (loginDay - 1) % 7, so loginDay 3 gives
        // slot 2, shown as got.
        int curIndex;
        if (Singleton<GlobaldataManager>.Instance.lastLoginDay != System.DateTime.Now.ToShortDateString())
        {
            curIndex = Singleton<GlobaldataManager>.Instance.loginDay % 7;
        }
        else
        {
            curIndex = (Singleton<GlobaldataManager>.Instance.loginDay - 1) % 7;
            // In C#, % keeps the sign of the dividend, so loginDay 0 gives -1, which wraps to 6.
            if (curIndex < 0)
            {
                curIndex += 7;
            }
        }
        for (int i = 0; i < lpiList.Count; i++)
        {
            if (i < curIndex)
            {
                lpiList[i].SetHasGot();
            }
            else if (i == curIndex)
            {
                // The current slot is claimable only if today's date has not been recorded yet.
                if (Singleton<GlobaldataManager>.Instance.lastLoginDay != System.DateTime.Now.ToShortDateString())
                {
                    lpiList[i].SetCanClick();
                }
                else
                {
                    lpiList[i].SetHasGot();
                }
            }
            else
            {
                lpiList[i].SetWillBeClick();
            }
        }
    }
    #endregion
}
