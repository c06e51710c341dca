/*
 * Shows the level-up popup. It animates the rank badge from the previous level to the new one and
 * offers that level's prize, granted once or doubled after a reward ad. ShowLevelUp reads oldLevel
 * and level from GlobaldataManager, shows the old rank, and lets _SetPrize decode the prize into
 * _prize, _prizeFlag and _prizeNum. It then swaps to the new rank in a tween. Both buttons set
 * doubleGet, call _GetPrize (which reads those decoded fields), hide the popup and may open
 * UnlockPopup, so _SetPrize has to run before either button is pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Util;

public class LevelUpPopup : PopupManager
{
    public Button getBtn;
    public Button adBtn;
    public Image levelIconImg;
    public Text levelNumText;
    public Text levelNameText;
    public GameObject prizeGo;
    public Transform rankIconRoot;
    public Sprite coinSpr;
    public Sprite diamondSpr;
    public GameObject prizeRoot;
    public GameObject prizeGo_0;
    public Image prizeGo_1;
    public Image prizeImg;
    public Text prizeText;
    private int _prize;
    /// <summary>
    /// Decoded as _prize / 10000: 1 means coins, 2 means diamonds, and anything else means a box;
    /// for example 20050 gives flag 2 and _prizeNum 50.
    /// </summary>
    private int _prizeFlag;
    private int _prizeNum;
    /// <summary>
    /// Scale the rank icon grows to while the old rank fades out, before it shrinks back to one
    /// with the new rank.
    /// </summary>
    private Vector2 _bigScale= new Vector2(1.8f,1.8f);
    private bool _isLevelUp;
    /// <summary>
    /// Multiplier read by _GetPrize: 1 from the get button, 2 from the reward ad callback.
    /// </summary>
    private int doubleGet =1;
    
    
    

    // Use this for initialization
    void Start()
    {
        getBtn.onClick.AddListener(_OnGetBtnClick);
        adBtn.onClick.AddListener(_OnAdBtnClick);
    }

    
    
    private  void _OnGetBtnClick()
    {
        doubleGet = 1;
        _GetPrize();
        Hide();
        // UnlockPopup opens only after a level-up and only at levels 1, 2, 3 and 20, each with its
        // own index, after the prize is granted and this popup is hidden.
        if (Singleton<GlobaldataManager>.Instance.level == 3 && _isLevelUp)
        {
            UnlockPopup.Instance.Show(0);
        }
        if (Singleton<GlobaldataManager>.Instance.level == 1 && _isLevelUp)
        {
            UnlockPopup.Instance.Show(1);
        }
        if (Singleton<GlobaldataManager>.Instance.level == 2 &&  _isLevelUp)
            UnlockPopup.Instance.Show(3);
        if (Singleton<GlobaldataManager>.Instance.level == 20 && _isLevelUp)
        {
            UnlockPopup.Instance.Show(4);
        }
        
    }

    
    
    
    
    
    
    
    private  void _OnAdBtnClick()
    {
        // Without a connection no ad is requested; only a tip is shown, and the prize stays
        // unclaimed with the popup still open.
        if (!CheckInternet.isConnetInternet())
        {
            ShowTips.Instance.Show("广告加载中...");
            return;
        }
        JuLiangUN.Instance.SendAdShow("jilishipin", "jianglifanbei", "shengduanshuangbei");
        // The callback runs the same grant path as the get button but with doubleGet 2; the ad
        // button is hidden for boxes and above level 80, so doubling reaches coins and diamonds
        // only.
        AdvertManager.Instance.CreateRewardAd((b, i, s) =>
        {
            doubleGet = 2;
            _GetPrize();
            Hide();
            if (Singleton<GlobaldataManager>.Instance.level == 3)
            {
                UnlockPopup.Instance.Show(0);
            }
            if (Singleton<GlobaldataManager>.Instance.level == 1)
            {
                UnlockPopup.Instance.Show(1);
            }
            if (Singleton<GlobaldataManager>.Instance.level == 2 &&  _isLevelUp )
                UnlockPopup.Instance.Show(3);
            if (Singleton<GlobaldataManager>.Instance.level == 20 && _isLevelUp)
            {
                UnlockPopup.Instance.Show(4);
            }
        }, false, 2);
    }
    
    
    
    public void ShowLevelUp()
    {
        var oldLevel = Singleton<GlobaldataManager>.Instance.oldLevel;
        
        var curLevel = Singleton<GlobaldataManager>.Instance.level;
        // Nothing is shown unless the level rose.
        if(curLevel <= oldLevel)
            return;
        _isLevelUp = true;

        Show();
        //旧等级的段数作为名字
        var oldNum = oldLevel % 10 + 1;
        // Each rank spans ten levels and the shown step is level % 10 + 1; level 23 gives rank 2,
        // step 4, and level 85 gives rank 8, which the clamp turns into rank 7, step 10.
        var curLevelNum = curLevel % 10 + 1;
        var oldRank = oldLevel/ 10  ;
        var curRank = curLevel/ 10  ;
        // Above the top rank both show its last step, as MainPage.SetRankInfo does.
        if (oldRank > 7) { oldRank = 7; oldNum = 10; }
        if (curRank > 7) { curRank = 7; curLevelNum = 10; }
        _SetLevelText(oldNum);
        _SetRankNameText(oldRank);
        _SetRankIcon(oldRank);
          _SetPrize();
        
           // After 0.2 s the old badge fades and grows for 0.23 s; oldLevel is written only on
           // completion, so until then it still holds the earlier level.
           Scheduler.Instance.RunOnce(() =>
           {
               
               levelIconImg.DOFade(0,0.23f);
               levelNumText.DOFade(0,0.23f);
               rankIconRoot.DOScale(_bigScale,0.23f).OnComplete(() =>
               {
                   Singleton<GlobaldataManager>.Instance.oldLevel = curLevel;
                   
                   _SetLevelText(curLevelNum);
                   _SetRankNameText(curRank);
                   _SetRankIcon(curRank);
                 
                   levelIconImg.DOFade(1,0.23f);
                   levelNumText.DOFade(1,0.23f);
                   rankIconRoot.DOScale(Vector2.one,0.23f);
                   MainPage.Instance.SetDitu();
               });
           }, 0.2f);
        
        
        

    }

    private void _SetLevelText(int i)
    {
        levelNumText.text = i.ToString();
    }

    private void _SetRankNameText(int index)
    {
        // index is the rank, level / 10, which ShowLevelUp keeps within rankNames.
        levelNameText.text = MainPage.Instance.rankNames[index];
    }
    
    private void _SetRankIcon(int index)
    {
        levelIconImg.sprite = MainPage.Instance.rankIconSpriteList[index];
    }

    private void _SetPrize()
    {
        
        // Above level 80 there is no prize (MainPage.ShowPrize shows none either): nothing is
        // shown, and _GetPrize grants nothing.
        if (Singleton<GlobaldataManager>.Instance.level > 80)
        {
            prizeRoot.SetActive(false);
            adBtn.gameObject.SetActive(false);
            return;
        }
            
        
        // GetRankCfg returns -1 or a packed flag * 10000 + amount; -1 is tested first because -1 /
        // 10000 is 0, which would otherwise be read as a box.
        _prize = GetRankCfg.Instance.GetPrize(Singleton<GlobaldataManager>.Instance.level);
        _prizeFlag = _prize / 10000;
        _prizeNum = _prize % 10000;

        // Value -1 is a coin prize worth GetCoin(60), whereas flag 1 uses GetCoin(100).
        if (_prize == -1)
        {
            prizeRoot.SetActive(true);
            getBtn.gameObject.SetActive(true);
            adBtn.gameObject.SetActive(true);
            prizeGo_1.gameObject.SetActive(false);
            prizeGo_0.SetActive(true);
            prizeImg.sprite = coinSpr;
            prizeText.text = "x" + ExchangeNumber.GetCoinNum_RestOneSmallNum(ShopPage.Instance.GetCoin(60).ToString());
            return;
            
        }
        

        
        
        prizeRoot.SetActive(true);

        
        
        if (_prizeFlag == 1)
        {
            
            getBtn.gameObject.SetActive(true);
            adBtn.gameObject.SetActive(true);
            prizeGo_1.gameObject.SetActive(false);
            prizeGo_0.SetActive(true);
            prizeImg.sprite = coinSpr;
            prizeText.text = "x" + ExchangeNumber.GetCoinNum_RestOneSmallNum(ShopPage.Instance.GetCoin(100).ToString());
            return;
        }
        
        if (_prizeFlag == 2 )
        {
             
            
            getBtn.gameObject.SetActive(true);
            adBtn.gameObject.SetActive(true);
            prizeGo_1.gameObject.SetActive(false);
            prizeGo_0.SetActive(true);
            prizeImg.sprite = diamondSpr;
            prizeText.text = "x" + _prizeNum;
            return;
        }
        
        
        // Any other flag is a box, and the ad button is hidden so it is never doubled. _prizeNum 0
        // to 2 use the same sprite index, 3 uses boxSpriteList[4], and any other value leaves the
        // previous sprite and label.
        getBtn.gameObject.SetActive(true);
        adBtn.gameObject.SetActive(false);
        prizeGo_1.gameObject.SetActive(true);
        prizeGo_0.SetActive(false);
        if (_prizeNum == 0)
        {
            prizeGo_1.sprite = NewGameManager.Instance.boxSpriteList[0];
            prizeGo_1.GetComponentInChildren<Text>().text = "普通宝箱x1";
        }
        if (_prizeNum == 1)
        {
            prizeGo_1.sprite = NewGameManager.Instance.boxSpriteList[1];
            prizeGo_1.GetComponentInChildren<Text>().text = "高级宝箱x1";
        }
        
        if (_prizeNum == 2)
        {
            prizeGo_1.sprite = NewGameManager.Instance.boxSpriteList[2];
            prizeGo_1.GetComponentInChildren<Text>().text = "超级宝箱x1";
        }

        if (_prizeNum == 3)
        {
            prizeGo_1.sprite = NewGameManager.Instance.boxSpriteList[4];
            prizeGo_1.GetComponentInChildren<Text>().text = "传奇宝箱x1";
            
        }

    }

    /// <summary>
    /// Grants what _SetPrize decoded, multiplying coins and diamonds by doubleGet; the box branch
    /// ignores it.
    /// </summary>
    private void _GetPrize()
    {
        if (Singleton<GlobaldataManager>.Instance.level > 80)
        {
            return;
        }
        // The -1 coin case returns here, so MainPage.ShowPrize at the end runs only for flagged
        // prizes.
        if (_prize == -1)
        {
            Singleton<GlobaldataManager>.Instance.AddCoin(ShopPage.Instance.GetCoin(60) *doubleGet);
            NewGameManager.Instance.PrizeFly(0);
                    
            ShowTips.Instance.Show("获得金币x" + ExchangeNumber.GetCoinNum_RestOneSmallNum((ShopPage.Instance.GetCoin(60) * doubleGet).ToString()));
            JuLiangUN.Instance.SendGetCoins("coin","shengduanjinagli_1",(ShopPage.Instance.GetCoin(60) * doubleGet).ToString());
            return;
        }
        if (_prizeFlag == 1)
        {
            Singleton<GlobaldataManager>.Instance.AddCoin(ShopPage.Instance.GetCoin(100) *doubleGet);
            NewGameManager.Instance.PrizeFly(0);
                    
            ShowTips.Instance.Show("获得金币x" + ExchangeNumber.GetCoinNum_RestOneSmallNum((ShopPage.Instance.GetCoin(100) * doubleGet).ToString()));
            JuLiangUN.Instance.SendGetCoins("coin","shengduanjinagli_2",(ShopPage.Instance.GetCoin(100) * doubleGet).ToString());
            
            
            
        }
        else if (_prizeFlag == 2 )
        {
            
            Singleton<GlobaldataManager>.Instance.DiamondNum += _prizeNum * doubleGet;
            NewGameManager.Instance.PrizeFly(1);
            ShowTips.Instance.Show("获得钻石x" + (_prizeNum * doubleGet));
            NewGameManager.Instance.SetDiamondText();
            JuLiangUN.Instance.SendGetCoins("diamond","shengduanjiangli",(_prizeNum * doubleGet).ToString());
            
            
        }
        
        
        else
        {
            // _prizeNum is the box index passed both to ShopPage.GetPrize and to the opening
            // effect.
            ShopPage.Instance.GetPrize(_prizeNum);
            OpenBoxEffect.Instance.Show(_prizeNum,false);
        }
        
        
        MainPage.Instance.ShowPrize();
    }
}
