/*
 * Controls one car slot in the shop list. SetItem chooses which widgets the slot shows, and state
 * 0 also computes the price. Selecting the slot writes its car, skin and level into the shop
 * manager reached through MyGameManager.gMgr. Buying checks coins and garage space, charges
 * curPrice, raises that level's count in buyTimeDic, reprices the slot and asks pMgr to add the
 * car.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
	public Text carLevelTxt;
	public GameObject canBuyBg;  //可以购买时的背景
	public GameObject hadText;   //已购#文字
	public RawImage carImg;
	public GameObject usingLabel;  //使用中#图片
	public GameObject dontHaveLabel;  //未拥有#文字
	public GameObject lockImg;  //锁#
	public GameObject buyBtn;   //购买按钮
	public GameObject price;    //价格
	public Text priceTxt;
	public GameObject selectFrame;  //被使用时显示  ----------
	public Button selectBtn_1;  //查看按钮，用于切换到状态0查看
	public Button selectBtn_2;  //choose按钮，用于装备车炮
	public int carIndex; //切换到这辆车
	public int skinIndex; //切换到这辆车的这种炮管
	public long curPrice; //建造当前车辆需要花费的金额
	public bool isSelect; //确定当前Item是否被选择

    public int itemState;   //使用中状态为0
                            //已拥有状态为1
                                                                                                //未拥有状态为2,“正在使用#”为状态3
	public int level;  //车辆等级
    public bool isUsing;   //如果为真，显示“使用中”并且使用0状态

	private Button _buyBtn;

	/// <summary>
	/// Both select buttons share OnSelectBtnClick, and the buy button's Button component is cached
	/// in _buyBtn.
	/// </summary>
	private void Awake ()
	{
		selectBtn_1.onClick.AddListener (OnSelectBtnClick);
		selectBtn_2.onClick.AddListener (OnSelectBtnClick);
		_buyBtn = buyBtn.GetComponent<Button> ();
		_buyBtn.onClick.AddListener (OnBuyBtnClick);
	}

    public void SetIsUsing()
    {
        usingLabel.SetActive(isUsing);
    }

	/// <summary>
	/// 设置这辆车正在被选择
	/// </summary>
	public void OnSelectBtnClick ()
	{
		// The indices are written to gMgr before the isSelect check, so clicking an already
		// selected slot still sets them and then returns. For an unselected slot, the
		// select-button state goes to 0 (or 1 when this car is in use), the old frame is cleared,
		// and this slot becomes selected before SetSelectFrame draws it.
		MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.cIndex = carIndex;
		MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.sIndex = skinIndex;
		MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.carLevelIndex = level;
		if (!isSelect) {
			MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.SetSelectBtnState (0);
		} else {
			return;
		}

        if (isUsing)
        {
            MonoSingleton_OnlyGM<MyGameManager>.Instance.gMgr.SetSelectBtnState(1);
        }
        MonoSingleton_OnlyGM<MyGameManager>.Instance.gMgr.ClearSelectFrame();
		isSelect = true;
		MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.SetSelectFrame ();
		MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.chooseBtns.SetActive (true);
		MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.closeBtn.gameObject.SetActive (false);
	}

	/// <summary>
	/// 显示或隐藏是否被使用的UI框
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void ShowSelectFrame (bool b)
	{
		selectFrame.SetActive (b);
	}

	public void SetItem (int state)
	{
		// State 0 shows a buyable car with its price, 1 an owned car, and 2 a locked car with the
		// select buttons disabled; any other value leaves the widgets unchanged.
		switch (state) {

        case 0:
            carLevelTxt.text = (level + 1).ToString();
            canBuyBg.SetActive(true);
            hadText.SetActive(false);
            usingLabel.SetActive(isUsing);
            carImg.gameObject.SetActive(true);
            dontHaveLabel.SetActive(false);
            lockImg.SetActive(false);
            buyBtn.SetActive(true);
            price.SetActive(true);
            SetPrice();
            selectBtn_1.enabled = true;
            selectBtn_2.enabled = true;
            break;

        case 1:
            // For levels 40 and above, the level text keeps whatever it already shows.
            if (level < 40)
            {
                carLevelTxt.text = (level + 1).ToString();
            }
            canBuyBg.SetActive(false);
            hadText.SetActive(true);
            usingLabel.SetActive(isUsing);
            carImg.gameObject.SetActive(true);
            dontHaveLabel.SetActive(false);
            lockImg.SetActive(false);
            buyBtn.SetActive(false);
            price.SetActive(false);
            selectBtn_1.enabled = true;
            selectBtn_2.enabled = true;
            break;

        case 2:
            carLevelTxt.text = (level + 1).ToString();
            canBuyBg.SetActive(false);
            hadText.SetActive(false);
            usingLabel.SetActive(false);
            carImg.gameObject.SetActive(false);
            dontHaveLabel.SetActive(true);
            lockImg.SetActive(true);
            buyBtn.SetActive(false);
            price.SetActive(false);
            selectBtn_1.enabled = false;
            selectBtn_2.enabled = false;
            break;
		
        }
    }

	public void SetPrice ()
	{
		// Price grows geometrically with the number of times this level was bought: base 1000,
		// multiplier 1.2 and 2 earlier purchases give 1000×1.2² = 1440. A level missing from
		// buyTimeDic counts as 0 purchases, so the base price applies.
		long _basePrice = Singleton <GetCarPriceCfg>.Instance.GetPrice (level);
		float _mul = Singleton <GetCarPriceCfg>.Instance.GetExponential (level);

		int _buyTimes = 0;
		foreach (KeyValuePair <int, int> item in MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.buyTimeDic) {
			if (item.Key == level) {
				_buyTimes = item.Value;
				break;
			}
		}
		curPrice = (long)(_basePrice * Mathf.Pow (_mul, _buyTimes));
		priceTxt.text = ExchangeNumber.GetCoinNum (curPrice.ToString ());
	}

	public void OnBuyBtnClick ()
	{
		if (Singleton <GlobaldataManager>.Instance.isPlaySound) {
			SoundManager.Instance.PlayOtherSound (SoundManager.OtherSound.click, 1f);
		}

		//判断玩家拥有金币数量是否足够
		long _curCoinNum;
		// If coinNum does not parse, TryParse leaves 0, so any positive price fails with NoMoney.
		long.TryParse (Singleton <GlobaldataManager>.Instance.coinNum, out _curCoinNum);
		// Coins are checked before garage space, so a player short of both sees NoMoney; the
		// garage refuses a purchase once it holds 18 cars.
		if (_curCoinNum < curPrice) {
			MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.ShowBuyFailTips (buyResult.NoMoney);
			return;
		}

		//判断玩家车库是否已满
		if (MonoSingleton_OnlyGM <MyGameManager>.Instance.pMgr.carList.Count >= 18) {
			MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.ShowBuyFailTips (buyResult.NoSpace);
			return;
		}

		//成功买下
		Singleton <GlobaldataManager>.Instance.SubCoin (curPrice);  //减少玩家金币
		MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.SetCoinText ();
		// The count is raised only when the level already has an entry in buyTimeDic; a level
		// without one stays unrecorded, so its price stays at base.
		foreach (KeyValuePair <int, int> item in MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.buyTimeDic) {
			if (item.Key == level) {
				MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.buyTimeDic [level] = item.Value + 1;
				break;
			}
		}
		// Repricing after the count change makes the slot show the next purchase's higher price;
		// for example, 1440 becomes 1728 with multiplier 1.2.
		SetPrice ();
		MonoSingleton_OnlyGM <MyGameManager>.Instance.pMgr.BuyCar (level);
		MonoSingleton_OnlyGM <MyGameManager>.Instance.gMgr.ShowBuyFailTips (buyResult.Success);
	}
}
