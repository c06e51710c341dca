/*
 * Lets the player refill stamina in two ways: spend 100 diamonds for 100 stamina, or watch a
 * rewarded ad for 5 stamina, up to 10 ads a day. EverydayRefreshData holds the remaining ad count.
 * On a new day, SetRestTimeText resets it to 10, and SetAdBtnState disables the ad button when
 * none remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyTiliPopup : PopupManager
{
    public Button buyBtn;
    public Button adBtn;
    public Text restFreeTimeText;
    public Text adBtnText;
    public GameObject adIcon;

    public override void Awake()
    {
        base.Awake();
        buyBtn.onClick.AddListener(_OnBuyBtnClick);
        adBtn.onClick.AddListener(_OnADBtnClick);
    }

    void Start ()
    {
        // The daily reset runs before the button check, so on a new day the ad button is enabled
        // again and not left in its depleted state.
        SetRestTimeText();
        SetAdBtnState();
    }

    public void SetAdBtnState()
    {
        if (EverydayRefreshData.Instance.TiliAdTime == 0)
        {
            adBtnText.text = "已达上限";
            adIcon.SetActive(false);
            adBtn.interactable = false;
            return;
        }
        adBtnText.text = "免费";
        adIcon.SetActive(true);
        adBtn.interactable = true;
    }

    public void SetRestTimeText()
    {
        if (EverydayRefreshData.Instance.IsNewDay)
        {
            EverydayRefreshData.Instance.TiliAdTime = 10;
        }
        restFreeTimeText.text = "剩余次数：" + EverydayRefreshData.Instance.TiliAdTime + "/10";
    }

    private void _OnBuyBtnClick()
    {
        // The diamond check comes first, so a player short of diamonds gets that tip even when
        // stamina is full.
        if (GlobaldataManager.Instance.DiamondNum >= 100)
        {
            if (GlobaldataManager.Instance.Tili >= 100)
            {
                ShowTips.Instance.Show("您的体力已满，无需购买体力");
                return;
            }
            GlobaldataManager.Instance.DiamondNum -= 100;
            NewGameManager.Instance.SetDiamondText();
            NewGameManager.Instance.AddTili(100);
            //消耗钻石购买体力
            JuLiangUN.Instance.SendCostCoins ("diamond", "goumaitili", "100");
        }
        else
        {
            ShowTips.Instance.Show("钻石不足");
        }
    }

    private void _OnADBtnClick()
    {
        // Stamina at 100 or more blocks the ad before any request is made.
        if (GlobaldataManager.Instance.Tili >= 100)
        {
            ShowTips.Instance.Show("您的体力已满，无需购买体力");
            return;
        }
        if (!CheckInternet.isConnetInternet())
        {
            ShowTips.Instance.Show("广告加载中...");
            return;
        }
        JuLiangUN.Instance.SendAdShow("jilishipin", "jianglifanbei", "lingqutili");
        AdvertManager.Instance.CreateRewardAd((b, i, s) =>
        {
            // The count is checked inside the reward callback. A reward that arrives when the
            // count is already 0 grants nothing.
            if (EverydayRefreshData.Instance.TiliAdTime > 0)
            {
                EverydayRefreshData.Instance.TiliAdTime--;
                SetRestTimeText();
                NewGameManager.Instance.AddTili(5);
                if (EverydayRefreshData.Instance.TiliAdTime == 0)
                {
                    SetAdBtnState();
                }
            }

        }
        );
    }

}
