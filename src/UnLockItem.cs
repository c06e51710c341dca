/*
 * Manages one car-part entry in the part-choosing list. SetInfos binds a CarPartItem and picks its
 * property config by part type: 0 body, 1 weapon, anything else wheel. It then refreshes the
 * sprites, power number, stars, upgrade button and ad cool-down state. Upgrading with coins or a
 * reward ad raises StarNum, saves it through OperatDB, reloads the equipment and car properties,
 * and asks the parent PartChooseUI to reload the item. _OnLevelupEnd stamps the time at each tenth
 * level. At levels of 50 or more that are multiples of 10, a one-hour cool-down swaps the upgrade
 * root for the ad root and ticks down once a second. CompareTo sorts the equipped part last and
 * the rest by PartID.
 */
using System;
using DG.Tweening;
using Spine;
using UnityEngine;
using UnityEngine.UI;

public class UnLockItem : MonoBehaviour, IComparable<UnLockItem>
{
	public GameObject RedPoint;
	public Text numText;
	public Image numImage, PartImage, RarirtImage;
	public Text LevelText;
	private CarPartItem itemInfo;
	public PartProperty PartPropertyInfo;
	public GameObject UsedTips;
	public GameObject[] UpDownTips;
	public GameObject[] StarsObj;
	/// <summary>
	/// Power at the current star level, which is only valid after SetInfos has bound an item.
	/// </summary>
	public int Sword { get { return PartPropertyInfo.ParSword(itemInfo.StarNum);} }
	public void ShowUsedTips(bool use)
	{
		UsedTips.SetActive(use);
	}

	public void ShowUpDownTips(bool show, bool up = true)
	{
		if (show)
		{
			// Element 1 shows when up is true and element 0 when it is false; hiding clears both.
			UpDownTips[0].SetActive(!up);
			UpDownTips[1].SetActive(up);
		}
		else
		{
			UpDownTips[0].SetActive(false);
			UpDownTips[1].SetActive(false);
		}
	}

	public int ID { get { return itemInfo.ID; } }
	public int PartID { get { return itemInfo.PartID; } }
	public int Rarity { get { return itemInfo.Rarity; } }

	public void Reload()
	{
		// Re-binding the same item reruns every refresh step with the red point switched off.
		SetInfos(itemInfo, false);
	}

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() =>
		{
			// The click forwards the bound item, its config and this entry to whoever assigned
			// ChooseItem.
			if (ChooseItem != null)
			{
				ChooseItem(itemInfo,PartPropertyInfo,this);
			}
		});
	}

	public Text LeftTime;
	public GameObject SwordRoot, AdRoot;
	public bool IsInAD = false;
	/// <summary>
	/// InvokeRepeating calls this every second; at zero it restores the upgrade root and cancels
	/// itself.
	/// </summary>
	void ADTimeDown()
	{
		if(_AdTime <= 0)
		{
			AdRoot.gameObject.SetActive(false);
			SwordRoot.gameObject.SetActive(true);
			IsInAD = false;
			CancelInvoke("ADTimeDown");
			return;
		}
		--_AdTime;
		SetLeveUpText();
	}

	void SetLeveUpText()
	{
		LeftTime.text = ExchangeNumber.ChangeTimeFormatInMinute(_AdTime);
	}

	int _AdTime = 0;
	public void SetAdLevelUp()
	{
		// The cool-down applies only at levels 50, 60, 70 and so on; level 45 or 55 never enters
		// it.
		if(itemInfo.StarNum % 10 == 0 && itemInfo.StarNum >= 50)
		{
			// The key joins ID and PartID as text, so ID 12 and PartID 3 give "123"; _OnLevelupEnd
			// writes the same key.
			DateTime time = Singleton<GlobaldataManager>.Instance.GetPartLvUpTime(itemInfo.ID.ToString() + itemInfo.PartID.ToString());
			TimeSpan timeSpan = DateTime.Now.Subtract(time);
			if (timeSpan.TotalHours >= 1)
			{
				AdRoot.gameObject.SetActive(false);
				SwordRoot.gameObject.SetActive(true);
				IsInAD = false;
				//冷却时间结束
			}
			else
			{
				IsInAD = true;
				AdRoot.gameObject.SetActive(true);
				SwordRoot.gameObject.SetActive(false);
				// Gives the seconds left in the hour: 1000 seconds elapsed leaves 2600.
				_AdTime = 3600 - (int)timeSpan.TotalSeconds;
				// A zero delay means the first tick runs at once, so the displayed time starts one
				// second lower.
				InvokeRepeating("ADTimeDown", 0f, 1f);
			}
		}
		else
		{ 
			IsInAD = false;
			AdRoot.gameObject.SetActive(false);
			SwordRoot.gameObject.SetActive(true);
		}
	}

	public void SetInfos(CarPartItem item, bool CheckRedPoint = false)
	{
		// Cancels any running timer so that re-binding never stacks two repeating countdowns.
		if(IsInvoking("ADTimeDown"))
		{
			CancelInvoke("ADTimeDown");
		}
		itemInfo = item;
		PartImage.sprite = Singleton<CarComponentManager>.Instance.GetPartSpriteRes(itemInfo.PartID);
		PartImage.SetNativeSize();
		LevelText.text = item.StarNum + "级";
		if (itemInfo.PartType == 0)
		{
			PartPropertyInfo = Singleton<GetCarBodyConfig>.Instance.GetConfig(itemInfo.Rarity, item.StarNum);
		}
		else if (item.PartType == 1)
		{
			PartPropertyInfo = Singleton<GetWeaponConfig>.Instance.GetConfig(item.Rarity, item.StarNum);
		}
		else
		{
			PartPropertyInfo = Singleton<GetCarWhellConfig>.Instance.GetConfig(item.Rarity, item.StarNum);
		}
		RarirtImage.sprite = MonoSingleton_OnlyGM<ChangePartUI>.instance.GetSprite(PartRarity.GetRarityString(item.Rarity), false);
		SetNum(CheckRedPoint);
		setStars(itemInfo.Rarity);
		SetAdLevelUp();
		ResetItem();
		// Creates the effect only once per entry; later calls return early and keep the first
		// rarity's effect.
		InitUpgradeEffect(itemInfo.Rarity);
	}

	[SerializeField] Text _upgradeCoinNum;
	[SerializeField] GameObject _upArrow;
	[SerializeField] Image _buttnImg;
	[SerializeField] Sprite _graySpr;
	[SerializeField] Sprite _normalSpr;

	[SerializeField] private Transform _effectRoot;
	public GameObject upgradeEffect;
	public GameObject[] effectPrefabList;
	void InitUpgradeEffect(int rarity)
	{
		if (upgradeEffect != null){
			return;
		}
		// Rarity is capped at 3, so effectPrefabList is indexed no higher than 3.
		if (rarity > 3)
		{
			rarity = 3;
		}
		GameObject go = Instantiate(effectPrefabList[rarity], _effectRoot);
		go.transform.localPosition = new Vector3(0, 17.2f, 0);
		go.transform.localScale = Vector3.one * 0.75f;
		go.SetActive(false);
		upgradeEffect = go;
	}

	public void ShowUpgareEffect()
	{
		upgradeEffect.SetActive(false);
		// Turning the effect off and then on restarts it if it is already showing.
		upgradeEffect.SetActive(true);
		// Hides the effect again after about 0.83 seconds.
		Scheduler.Instance.RunOnce(HideUpgareEffect, 0.8333333f, false);
	}
	public void HideUpgareEffect()
	{
		upgradeEffect.SetActive(false);
		Scheduler.Instance.Unschedule(HideUpgareEffect);
	}

	void setStars(int rarity)
	{
		for (int i = 0; i < StarsObj.Length; i++)
		{
			// Star i shows when i < rarity - 3: rarity 5 shows two stars, and rarity 3 or lower
			// shows none.
			StarsObj[i].SetActive(i < rarity - 3);
		}
	}
	public void ShowRedPoint(bool show)
	{
		RedPoint.SetActive(show);
	}

	void OnDestroy()
	{
		if (IsInvoking("ADTimeDown"))
		{
			CancelInvoke("ADTimeDown");
		}
	}

	void SetNum(bool CheckRedPoint)
	{
		numText.text = Utility.GetNumString(PartPropertyInfo.ParSword(itemInfo.StarNum));
		// The red point appears only when the fill image is full and the caller asked for it.
		if (numImage.fillAmount >= 1)
		{
			RedPoint.SetActive(CheckRedPoint);
		}
		else
		{
			RedPoint.SetActive(false);
		}
	}

	public int CompareTo(UnLockItem other)
	{
		int curid =0;
		if (itemInfo.PartType == 0)
		{
			curid = Singleton<GlobaldataManager>.Instance.PlayerBodyConfig.ID;
		}
		else if (itemInfo.PartType == 1)
		{
			curid = Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig.ID;
		}
		else
		{
			curid = Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.ID;
		} 
		// The equipped part of this entry's type compares greater, so an ascending sort puts it
		// last.
		if (ID == curid && other.itemInfo.ID != curid)
		{
			return 1;
		}
		else if (ID != curid && other.itemInfo.ID == curid)
		{
			return -1;
		}

		if (itemInfo.PartID == other.PartID) return 0;
		else if (itemInfo.PartID < other.PartID) return -1;
		else return 1;
	}

	//观看广告升级
	public void OnAdBtnClick()
	{
		if (!CheckInternet.isConnetInternet())
		{
			ShowTips.Instance.Show("广告加载中...");
			return;
		}
		JuLiangUN.Instance.SendAdShow("jilishiping", "gaizhuang", "zhuangbeishengji");
		MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd((b, b1, s) =>
		{
			// Successful ad: the level rises without any coin cost, then follows the same save and
			// refresh path as a coin upgrade.
			itemInfo.StarNum++;
			Singleton<OperatDB>.Instance.UpDataPart(itemInfo.PartType, itemInfo.ID, itemInfo.StarNum, itemInfo.Num);
			Singleton<OperatDB>.Instance.LoadPlayerEquipment();
			MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetComponentInChildren<CharacterCarBuilder>().SetCarProperty();
			GetComponentInParent<PartChooseUI>().ReLoadItem(itemInfo.ID);
			_OnLevelupEnd();
			ShowUpgareEffect();
		}, false, 3);
	}
	//花钱升级
	public void OnUpgradeBtnClick()
	{

		string PartTypeString = "cheshen";
		switch (itemInfo.PartType)
		{
			case 0:
				PartTypeString = "cheshen";
				break;
			case 1:
				PartTypeString = "wuqi";
				break;
			default:
				PartTypeString = "chellun";
				break;
		}
		// The cost is read before StarNum is incremented, so it is the price of the current level.
		long costcoin = PartPropertyInfo.GetCostCoin(itemInfo.StarNum);
		SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.UpgradeProps,1);
		itemInfo.StarNum++;
		Singleton<OperatDB>.Instance.UpDataPart(itemInfo.PartType, itemInfo.ID, itemInfo.StarNum, itemInfo.Num);
		//强化后重新出载当前使用的车的信息
		Singleton<OperatDB>.Instance.LoadPlayerEquipment();
		MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetComponentInChildren<CharacterCarBuilder>().SetCarProperty();

		JuLiangUN.Instance.SendCostCoins("coin", "gaizhuang_" + PartTypeString, costcoin.ToString());
		// Coins are subtracted only after the new level is saved and the car's properties are
		// refreshed.
		Singleton<GlobaldataManager>.Instance.SubCoin(costcoin);
		GetComponentInParent<PartChooseUI>().ReLoadItem(itemInfo.ID);
		MonoSingleton_OnlyGM<NewGameManager>.Instance.SetCoinText();

		_OnLevelupEnd();
		ShowUpgareEffect();
	}
	/// <summary>
	/// 强化结束
	/// </summary>
	void _OnLevelupEnd()
	{
		ResetItem();
		MonoSingleton_OnlyGM<ChangePartUI>.Instance.ReflashSword(-1);
		// Every tenth level records the upgrade time; SetAdLevelUp starts the cool-down only from
		// level 50 up.
		if (itemInfo.StarNum % 10 == 0)
		{
			//每升10级进入CD
			//更新强化时间数据
			Singleton<GlobaldataManager>.Instance.SetPartLvUpTime(itemInfo.ID.ToString() + itemInfo.PartID.ToString(), DateTime.Now);
			SetAdLevelUp();
		}
	}
	//根据可强化状态重置按钮状态
	public void ResetItem()
	{
		// coinNum is stored as a string and parsed here; a CostCoin of -1 or too few coins
		// disables and grays the button, but the price text stays visible.
		if (PartPropertyInfo.CostCoin != -1 && long.Parse(Singleton<GlobaldataManager>.Instance.coinNum) >= PartPropertyInfo.GetCostCoin(itemInfo.StarNum))
		{
			SwordRoot.GetComponentInChildren<Button>(true).enabled = true;
			_upArrow.SetActive(true);
			_upgradeCoinNum.text = ExchangeNumber.GetCoinNum_RestOneSmallNum(PartPropertyInfo.GetCostCoin(itemInfo.StarNum).ToString());
			_buttnImg.sprite = _normalSpr;

		}
		else
		{
			SwordRoot.GetComponentInChildren<Button>(true).enabled = false;
			_upArrow.SetActive(true);
			_upgradeCoinNum.text = ExchangeNumber.GetCoinNum_RestOneSmallNum(PartPropertyInfo.GetCostCoin(itemInfo.StarNum).ToString());
			_buttnImg.sprite = _graySpr;
		}
	}

	/// <summary>
	/// Assigned from outside; the click handler checks it for null before calling it.
	/// </summary>
	public ChooseUnLockItem ChooseItem;
}
