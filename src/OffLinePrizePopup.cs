/*
 * Shows the offline coin reward. ShowPopup sizes the reward from the minutes NewGameManager passes
 * in, and the player collects it either once or, after a rewarded ad, doubled. Every closing path
 * goes through Hide, which may chain into the login reward popup and ends the fresh-launch state.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class OffLinePrizePopup : PopupManager
{
	public Text prizeText;
	public Button getBtn;
	public Button adBtn;

	/// <summary>
	/// Coin amount set by the last ShowPopup; both collect paths pay from it.
	/// </summary>
	private int _getPrizeNum = 0;

	

	

	public override void Awake()
	{
		getBtn.onClick.AddListener(_OnGetBtnClick);

		adBtn.onClick.AddListener(_OnAdBtnClick);

		// The close button collects the same as the get button, so closing never forfeits the
		// reward.
		closeBtn.onClick.AddListener(_OnGetBtnClick);
	}

	//显示离线收益
	public void ShowPopup(int min)
	{
		//第1/2次打开游戏  且 未开始过购物商店界面，不显示离线收益，和离线注意现象
		if (
			GlobaldataManager.Instance.isFirstOpenShop
			||
			GlobaldataManager.Instance.isFirstOpenCompose
			)
		{
			// While the shop or compose first-open flag is set, nothing is computed, granted or
			// shown.
			return;
		}
		//获得奖励
		_getPrizeNum = MonoSingleton_OnlyGM<ShopPage>.Instance.GetCoin(min);
		prizeText.text = "x" + ExchangeNumber.GetCoinNum_RestOneSmallNum(_getPrizeNum.ToString());
		Show();
	}

	//领取
	void _OnGetBtnClick()
	{
		JuLiangUN.Instance.SendGetCoins("coin", "lixianshouyi_1", _getPrizeNum.ToString());
		GlobaldataManager.Instance.AddCoin(_getPrizeNum);
		NewGameManager.Instance.PrizeFly(0);
		Hide();
	}

	//广告
	void _OnAdBtnClick()
	{
		// Without a connection only a tip appears. Otherwise the reward-ad callback credits double
		// coins regardless of its arguments.
		if (!CheckInternet.isConnetInternet())
		{
			ShowTips.Instance.Show("广告加载中...");
		}
		else
		{


			JuLiangUN.Instance.SendAdShow("jilishipin", "jianglifanbei", "lixianshuangbei");
			AdvertManager.Instance.CreateRewardAd((bool b, int i, string s) =>
			{
				JuLiangUN.Instance.SendGetCoins("coin", "lixianshouyi_2", (_getPrizeNum * 2).ToString());
				GlobaldataManager.Instance.AddCoin(_getPrizeNum * 2);
				NewGameManager.Instance.PrizeFly(0);
				Hide();
			}, false, 3);
		}
      

	}

	//离线提示信息界面 关闭时 判断是否显示登陆奖励界面
	public override void Hide()
	{
		base.Hide();

		// After 0.3 s the login popup opens if its conditions still hold. isOpenGame is cleared
		// only when it opens, or immediately when no login prize is available.
		if (LoginPopup.Instance.canGetPrize)
		{
			Scheduler.Instance.RunOnce(() =>
				{
					if (
						LoginPopup.Instance.canGetPrize
                        &&
						GlobaldataManager.Instance.isOpenGame
                        &&
						!GlobaldataManager.Instance.isFirstOpenRefit
                        &&
                        GlobaldataManager.Instance.level > 1
                    )
					{
						LoginPopup.Instance.Show();
						GlobaldataManager.Instance.isOpenGame = false;
					}
				},
				0.3f);
		}
		else
		{
			GlobaldataManager.Instance.isOpenGame = false;
		}
		
	}

}
