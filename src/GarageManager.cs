using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a legacy garage purchase came to (ShopItem.OnBuyBtnClick).
/// </summary>
public enum buyResult
{
    NoMoney,
    NoSpace,
    Success
}

/// <summary>
/// Legacy garage page: the list of cars for sale (ShopItem), the car selected in it with its
/// choose buttons, the result of a purchase, and the speed-up of the platform cars bought by
/// TipsPageManager.
/// </summary>
public class GarageManager : UIModule
{
    //选中的车：车模、车皮、等级
    public int cIndex;
    public int sIndex;
    public int carLevelIndex;
    //选中车后显示的按钮组（显示时关闭按钮隐藏）
    public GameObject chooseBtns;
    //chooseBtns里按选中车的状态显示：0 未在使用，1 使用中
    public GameObject[] selectBtnStates;
    //chooseBtns里状态0：使用选中的车
    public Button useBtn;
    //chooseBtns里：取消选择，回到带关闭按钮的列表
    public Button cancelBtn;
    public Text coinText;
    public Text tipsText;
    public Text speedUpTimeText;
    //车库背景，带着展示车辆的PlatformManager
    public GameObject BgModel;

    private int _speedUpRestTime;

    /// <summary>
    /// Cars bought so far at each level, the saved GlobaldataManager.buyTime; a car's price is
    /// price × exponential^bought.
    /// </summary>
    public Dictionary<int, int> buyTimeDic
    {
        get { return Singleton<GlobaldataManager>.Instance.buyTime; }
    }

    public override void Awake()
    {
        base.Awake();
        useBtn.onClick.AddListener(_OnUseBtnClick);
        cancelBtn.onClick.AddListener(_OnCancelBtnClick);
    }

    /// <summary>
    /// Opens on the coin balance and the list, the car in use marked and nothing selected.
    /// </summary>
    public override void Show()
    {
        base.Show();
        SetCoinText();
        foreach (ShopItem item in GetComponentsInChildren<ShopItem>())
        {
            item.isUsing = item.carIndex == Singleton<GlobaldataManager>.Instance.curCarIndex
                && item.skinIndex == Singleton<GlobaldataManager>.Instance.curSkinIndex;
            item.SetItem(item.itemState);
        }
        ClearSelectFrame();
        chooseBtns.SetActive(false);
        closeBtn.gameObject.SetActive(true);
    }

    public void SetCoinText()
    {
        coinText.text = Singleton<GlobaldataManager>.Instance.GetCoinNum();
    }

    /// <summary>
    /// 0: the selected car is not the one in use; 1: it is the car in use.
    /// </summary>
    public void SetSelectBtnState(int state)
    {
        for (int i = 0; i < selectBtnStates.Length; i++)
        {
            selectBtnStates[i].SetActive(i == state);
        }
    }

    public void ClearSelectFrame()
    {
        foreach (ShopItem item in GetComponentsInChildren<ShopItem>())
        {
            item.isSelect = false;
            item.ShowSelectFrame(false);
        }
    }

    public void SetSelectFrame()
    {
        foreach (ShopItem item in GetComponentsInChildren<ShopItem>())
        {
            item.ShowSelectFrame(item.isSelect);
        }
    }

    /// <summary>
    /// Tells the player how a purchase went; after one that went through, the purchase counts
    /// ShopItem raised are saved.
    /// </summary>
    public void ShowBuyFailTips(buyResult result)
    {
        switch (result)
        {
            case buyResult.NoMoney:
                tipsText.text = "金币不足";
                break;
            case buyResult.NoSpace:
                tipsText.text = "车位已满";
                break;
            case buyResult.Success:
                tipsText.text = "购买成功";
                Singleton<GlobaldataManager>.Instance.buyTime = buyTimeDic;
                break;
        }
        tipsText.gameObject.SetActive(true);
        CancelInvoke("_HideTips");
        Invoke("_HideTips", 1f);
    }

    void _HideTips()
    {
        tipsText.gameObject.SetActive(false);
    }

    /// <summary>
    /// The speed-up runs until GlobaldataManager.lastSpeedUpBeginTime (set by TipsPageManager six
    /// minutes ahead): the platform cars dig at double speed and the time left counts down.
    /// </summary>
    public void OnSpeedUpBtnClick()
    {
        _speedUpRestTime = (int)Convert.ToDateTime(Singleton<GlobaldataManager>.Instance.lastSpeedUpBeginTime).Subtract(DateTime.Now).TotalSeconds;
        _SetCarSpeed(2f);
        Scheduler.Instance.Unschedule(_SpeedUpCountDown);
        Scheduler.Instance.Run(_SpeedUpCountDown, 0, 1);
    }

    void _SpeedUpCountDown()
    {
        if (_speedUpRestTime <= 0)
        {
            _SetCarSpeed(1f);
            speedUpTimeText.text = "";
            Scheduler.Instance.Unschedule(_SpeedUpCountDown);
            return;
        }
        speedUpTimeText.text = ExchangeNumber.ChangeTimeFormatInMinute(_speedUpRestTime);
        _speedUpRestTime--;
    }

    void _SetCarSpeed(float speed)
    {
        foreach (Car car in MonoSingleton_OnlyGM<MyGameManager>.Instance.pMgr.carList)
        {
            car.anim.speed = speed;
        }
    }

    /// <summary>
    /// Puts the selected car to use (saved): the lobby shows it, the list marks it in use.
    /// </summary>
    void _OnUseBtnClick()
    {
        Singleton<GlobaldataManager>.Instance.curCarIndex = cIndex;
        Singleton<GlobaldataManager>.Instance.curSkinIndex = sIndex;
        Singleton<GlobaldataManager>.Instance.carLevelIndex = carLevelIndex;
        MonoSingleton_OnlyGM<MyGameManager>.Instance.ChangePlayerCar(cIndex, sIndex);
        foreach (ShopItem item in GetComponentsInChildren<ShopItem>())
        {
            item.isUsing = item.isSelect;
            item.SetIsUsing();
        }
        SetSelectBtnState(1);
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
        }
    }

    void _OnCancelBtnClick()
    {
        ClearSelectFrame();
        chooseBtns.SetActive(false);
        closeBtn.gameObject.SetActive(true);
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
        }
    }
}
