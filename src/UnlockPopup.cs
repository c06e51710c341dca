/*
 * Shows a popup announcing a feature unlocked by rank and, on confirm, takes the player to that
 * feature. Show stores the page index, sets the title and one of four icons, fills the text from
 * the player's level, and then opens the popup. Confirm hides it, moves the main view to the index
 * minus two, selects that index's button and later starts its guide. All of these steps read the
 * stored index, so Show must run before confirm.
 */
using Newtonsoft.Json;
using Util;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UnlockPopup : PopupManager
{
    public GameObject shopGo, refitGo, composeGo,composeGo_1;
    public Text nameText;
    public Text description;
    public Button confirmBtn;

    public static UnlockPopup Instance;

    int _pageIndex;
    public override void Awake()
    {
        base.Awake();
        Instance = this;
        confirmBtn.onClick.AddListener(_OnConfirmBtn);
        
        // The popup stays hidden until Show is called.
        gameObject.SetActive(false);
    }

    void _OnConfirmBtn()
    {
        Hide();

        //切换主界面
        NewGameManager.Instance.MovePage(_pageIndex - 2);
        //切换到对应界面
        NewGameManager.Instance.bList[_pageIndex].OnSelectBtn();
        // The guide starts 0.5 seconds after the page switch above.
        Scheduler.Instance.RunOnce(ShowGuide, 0.5f);
    }

    void ShowGuide()
    {
        // Index 4 has no branch here, so the artifact page gets no guide.
        if(_pageIndex == 0)
        {
            GuideManager.Instance.ShowShopGuide();
            //禁用滑动
            ShopPage.Instance.SetScroll(false);
        }
        else if (_pageIndex == 1)
        {
            GuideManager.Instance.ShowRefitGuide_0();
        }
        else if (_pageIndex == 3)
        {
            GuideManager.Instance.ShowComposeGuide_0();
        }
    }

    void _SetDescription(int level)
    {
        switch (level)
        {
            // Levels 1 to 3 show bronze tier level+1; for example, level 2 gives bronze 3. Any
            // other level except 20 leaves the previous text unchanged.
            case 1:
                description.text = "段位达到青铜" + (level + 1) + ",解锁新功能!";
                break;
            case 2:
                description.text = "段位达到青铜" + (level + 1) + ",解锁新功能!";
                break;
            case 3:
                description.text = "段位达到青铜" + (level + 1) + ",解锁新功能!";
                break;
            case 20:
                // For level 20, 20 % 10 + 1 is 2, so the text names gold tier 2.
                description.text = "段位达到黄金" + (level % 10 + 1) + ",解锁新功能!";
                break;
            default:
                break;
        }
    }

    void _SetName(int index)
    {
        // Stored for the confirm handler and guide. An index other than 0, 1, 3 or 4 keeps the
        // previous title and icons.
        _pageIndex = index;
        if(index == 0)
        {
            nameText.text = "商城";
            shopGo.SetActive(true);
            refitGo.SetActive(false);
            composeGo.SetActive(false);
            composeGo_1.SetActive(false);
        }
        else if(index == 1)
        {
            nameText.text = "改装";
            shopGo.SetActive(false);
            refitGo.SetActive(true);
            composeGo.SetActive(false);
            composeGo_1.SetActive(false);
        }
        else if(index == 3)
        {
            nameText.text = "合成";
            shopGo.SetActive(false);
            refitGo.SetActive(false);
            composeGo.SetActive(true);
            composeGo_1.SetActive(false);
        }
        else if (index == 4)
        {
            nameText.text = "神器";
            shopGo.SetActive(false);
            refitGo.SetActive(false);
            composeGo.SetActive(false);
            composeGo_1.SetActive(true);
        }
    }

    //显示
    public void Show(int index)
    {
        _SetName(index);
        // The text depends on the player's current level, not on the page index.
        _SetDescription(Singleton<GlobaldataManager>.Instance.level);
        base.Show();
    }
}
