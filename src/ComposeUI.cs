/*
 * Runs a part-merging panel where the player picks five unused parts one rarity below the chosen
 * target rarity. Merging spends coins or diamonds plus one energy point to get a part of the
 * target rarity. Target buttons call SelectedTarget, which reloads the pooled candidate list from
 * GlobaldataManager.ParsInfos and clears the selection. Clicks on list items come back through
 * SelectItemCall into SelectedList, which the SelectedObject slots mirror. Compose validates,
 * deletes the consumed parts, charges currency, plays the effect and lowers energy, but leaves
 * SelectedList intact so that ComposeResult can later grant the new part from it and then clear
 * it.
 */
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class ComposeUI : MonoBehaviour {
    public GameObject ComBoItemPrefab; 
    public List<ComBoItem> ComBoItemList = new List<ComBoItem>();
    public List<CarPartItem> ComBoItemModelList = new List<CarPartItem>();
    /// <summary>
    /// Display slots for the picked parts, filled by position in SelectedList; SelectItemCall caps
    /// that list at five, so at least five slots are needed.
    /// </summary>
    public ComBoItem[] SelectedObject;
    public Transform HeChengCarRoot;
    /// <summary>
    /// Target buttons; CheckRePoint and _CheckCanShowBottonRedPoint index entries 0 to 2, so at
    /// least three must be assigned.
    /// </summary>
    public HeChengCarItem[] TargetRarityItem;
    public Transform ContentRoot;
    public HeChengTipsUI Tips;
    /// <summary>
    /// Entry 0 is shown when the current cost is in coins, entry 1 when it is in diamonds.
    /// </summary>
    public Sprite[] CostImageRes;
    public Image CostImage;
    public Text CostText;
    public GameObject ButtonDisabel;
    public Image qCostImage;
    public Text qCostText;
    public GameObject qButtonDisabel;
    public Button ComposeButton;
    public Button QuickComposeButton;
    public Button AdButton;
    /// <summary>
    /// Rarity to merge into; the candidate list always holds parts of CurTarRarity - 1.
    /// </summary>
    public int CurTarRarity = 1;
    public List<CarPartItem> SelectedList = new List<CarPartItem>();
    public ComposeResultUI ComposeResultUI;
    public Text TargetText;
    public Text ComposeDesText;
    /// <summary>
    /// Chooses the energy counter (NComposePower or EComposePower), the main-menu red point (3 or
    /// 4) and the rarity base used by CheckRePoint (0 or 3).
    /// </summary>
    public bool IsNormal;
    public GameObject[] PowerTips;
    public Text PowerText;
    /// <summary>
    /// Index of the highlighted target button, also used to pick the entry of HeChengEffectList
    /// that PlayComposeEffect shows.
    /// </summary>
    public int CurIndex = 0;
    public Animator HeChengAnimator;
    public Animator CurCarAnimator;
    public GameObject[] HeChengEffectList;
    public GameObject HeChengEffectObj;
    public GameObject Root;
    public GameObject LockRoot;
    public int UnlockLevel;
    public void CloseTips() {
        Tips.gameObject.SetActive(false);
    }
    public void SetLock() {
        // Exactly one of Root and LockRoot is active, switching at UnlockLevel.
        Root.SetActive(Singleton<GlobaldataManager>.Instance.level >= UnlockLevel);
        LockRoot.SetActive(Singleton<GlobaldataManager>.Instance.level < UnlockLevel);
    }
    public void SetPower() {
        int power = 0;
        if(IsNormal) {
            power = Singleton<GlobaldataManager>.Instance.NComposePower;
        } else
            power = Singleton<GlobaldataManager>.Instance.EComposePower;
        // Only the tip whose index equals the current energy is shown, so energy 0 to 3 needs four
        // tips.
        for(int i = 0; i < PowerTips.Length; i++)
            PowerTips[i].SetActive(i == power);
        PowerText.text = "能量" + power + "/3";
        // The ad button appears only when energy is fully spent.
        AdButton.gameObject.SetActive(power == 0);
        MonoSingleton_OnlyGM<ComposeManager>.Instance.ReflashRePoint(-1);
    }
    public void AdClick() {
        if(!CheckInternet.isConnetInternet()) {
            ShowTips.Instance.Show("广告加载中...");
            return;
        }
        JuLiangUN.Instance.SendAdShow("jilishiping", "gaizhuang", "hechengcishu");
        // The callback ignores its arguments and refills the active counter to 3 whenever it is
        // invoked, then redraws the energy display.
        MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd(new RewardCallBack((b, i, s) => {
            if(IsNormal)
                Singleton<GlobaldataManager>.Instance.NComposePower = 3;
            else
                Singleton<GlobaldataManager>.Instance.EComposePower = 3;
            MonoSingleton_OnlyGM<NewGameManager>.instance.EnergyFullCallback(IsNormal?0:1);
            SetPower();
        }), false, 3);
    }
    void Start() {
        // LoadItems also calls SetButton, so the explicit SetButton call that follows repeats the
        // same update.
        LoadItems();
        InitSelectRarity();
        SetButton();
        SetPower();
        SetLock();
        ShowSelectedAnima(0);
        // Red point 4 additionally needs player level 20 or more.
        if(CheckRePoint()) {
            if(IsNormal)
                MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(3, true);
            else
                MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(4, Singleton<GlobaldataManager>.Instance.level >= 20);
        } else
        if(IsNormal)
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(3, false);
        else
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(4, false);
       
    }
    private void InitSelectRarity() {
        for(int i = 0; i < TargetRarityItem.Length; i++) {
            // Every target button reports clicks back to SelectedTarget.
            TargetRarityItem[i].SelectedRarity = SelectedTarget;
        }
    }
    /// <summary>
    /// LoadItems returns the old list items to the pool, so the selection is cleared too; parts
    /// picked for the previous target would otherwise stay in SelectedList with the wrong rarity.
    /// </summary>
    public void SelectedTarget(HeChengCarItem item, int rarity, int index) {
        CurTarRarity = rarity;
        LoadItems();
        CleanSelected();
        CurCarAnimator = item.GetComponent<Animator>();
        ShowSelectedAnima(index);
    }
    /// <summary>
    /// Tweens the chosen button to scale 1.0 and all others to 0.8 over 0.3 seconds, toggling the
    /// selection effect to match.
    /// </summary>
    public void ShowSelectedAnima(int index) {
        CurIndex = index;
        for(int i = 0; i < TargetRarityItem.Length; i++) {
            if(i == index) {
                TargetRarityItem[i].SlectedEffect.SetActive(true);
                TargetRarityItem[i].transform.DOScale(1.0f, 0.3f);
            } else {
                TargetRarityItem[i].SlectedEffect.SetActive(false);
                TargetRarityItem[i].transform.DOScale(0.8f, 0.3f);
            }
        }
    }
    /// <summary>
    /// The disabled overlay and the button's enabled flag both follow CanCompose, so the button
    /// only works with five parts picked and enough currency.
    /// </summary>
    public void SetButton() {
        CostText.text = Utility.GetNumString(GetCostNum(-1));
        CostImage.sprite = IsCostCoin(-1) ? CostImageRes[0] : CostImageRes[1];
        ButtonDisabel.SetActive(!CanCompose());
        ComposeButton.enabled = CanCompose();
        SetQuickComposeButton();
    }
    /// <summary>
    /// Shows the same cost as the normal merge; this button is never disabled here.
    /// </summary>
    public void SetQuickComposeButton() {
        qCostText.text = Utility.GetNumString(  GetCostNum(-1));
        qCostImage.sprite = IsCostCoin(-1) ? CostImageRes[0] : CostImageRes[1];
    }

    public void SetButtonEnable() {
        ComposeButton.enabled = false;
        ButtonDisabel.SetActive(false);
    }
    public void SetQuickComposeButtonEnable() {
    }
    /// <summary>
    /// Example: target rarity 2 titles the panel with rarity 2 and lists unused rarity 1 parts.
    /// </summary>
    public void LoadItems() {
        TargetText.color = PartRarity.GetRarityColor(CurTarRarity);
        TargetText.text = "合成" + PartRarity.GetRarityName(CurTarRarity) + "零件";
        ComposeDesText.text = "选择5个" + PartRarity.GetRarityName(CurTarRarity - 1) + "零件进行熔炼";
        LoadItems(CurTarRarity - 1);
        SetButton();
    }
    public void SelectItemCall(ComBoItem comboitem, CarPartItem item) {
        // Deselecting is always allowed, but a sixth selection is ignored.
        if(!comboitem.IsSelected && SelectedList.Count >= 5)
            return;
        // The item's flag and look are flipped first, then SelectedList is updated to match.
        comboitem.IsSelected = !comboitem.IsSelected;
        comboitem.SetSelected(comboitem.IsSelected);
        if(comboitem.IsSelected) {
            SelectedList.Add(item);
        } else {
            SelectedList.Remove(item);
        }
        ReflashSelectedObject();
        SetButton();
    }
    public void ReflashSelectedObject() {
        // All slots are hidden first, so a removal does not leave a stale slot at the end.
        for(int i = 0; i < SelectedObject.Length; i++) {
            SelectedObject[i].gameObject.SetActive(false);
        }
        for(int i = 0; i < SelectedList.Count; i++) {
            SelectedObject[i].gameObject.SetActive(true);
            SelectedObject[i].SetInfos(SelectedList[i]);
        }
    }
    public void CleanSelected() {
        SelectedList.Clear();
        for(int i = 0; i < SelectedObject.Length; i++) {
            SelectedObject[i].gameObject.SetActive(false);
        }
        SetButton();
    }
    /// <summary>
    /// Works like LoadItems(int) but draws rarity 0 parts from carPartList, skips sorting, and also
    /// returns the newly created items.
    /// </summary>
    public ComBoItem[] LoadFirstGame() {
        List<ComBoItem> items = new List<ComBoItem>();
        int rarity = 0;
        for(int i = 0; i < ComBoItemList.Count; i++)
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(ComBoItemList[i].gameObject);
        ComBoItemList.Clear();
        ComBoItemModelList.Clear();
        for(int i = 0; i < Singleton<GlobaldataManager>.Instance.carPartList.Count; i++) {
            CarPartItem info = Singleton<GlobaldataManager>.Instance.carPartList[i];
            if(info.Rarity == rarity
                && !Singleton<GlobaldataManager>.Instance.CheckIsUse(info.PartType, info.ID)) {
                ComBoItemModelList.Add(info);
                ComBoItem comboitem = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(
                    ComBoItemPrefab.name, ComBoItemPrefab,
                    Vector3.zero, Quaternion.identity, ContentRoot).GetComponent<ComBoItem>();
                comboitem.SetSelected(false);
                comboitem.SetInfos(info);
                comboitem.SelectedCall = SelectItemCall;
                ComBoItemList.Add(comboitem);
                items.Add(comboitem);
            }
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContentRoot.transform as RectTransform);

        return items.ToArray();
    }
    //加载item
    public void LoadItems(int rarity) {
        for(int i = 0; i < ComBoItemList.Count; i++)
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(ComBoItemList[i].gameObject);
        ComBoItemList.Clear();
        ComBoItemModelList.Clear();

        for(int k = 0; k < Singleton<GlobaldataManager>.Instance.ParsInfos.Count; k++) {
            for(int i = 0; i < Singleton<GlobaldataManager>.Instance.ParsInfos[k].Count; i++) {
                CarPartItem info = Singleton<GlobaldataManager>.Instance.ParsInfos[k][i];
                if(info.Rarity == rarity
                    && !Singleton<GlobaldataManager>.Instance.CheckIsUse(info.PartType, info.ID)) {
                    ComBoItemModelList.Add(info);
                    ComBoItem comboitem = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(
                        ComBoItemPrefab.name, ComBoItemPrefab,
                        Vector3.zero, Quaternion.identity, ContentRoot).GetComponent<ComBoItem>();
                    comboitem.SetSelected(false);
                    comboitem.SetInfos(info);
                    comboitem.SelectedCall = SelectItemCall;
                    ComBoItemList.Add(comboitem);
                }
            }
        }
        // Sorting runs before the layout rebuild so the forced rebuild already sees the final
        // sibling order.
        SortComboItems(ComBoItemList, 0);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContentRoot.transform as RectTransform);
    }
    /// <summary>
    /// Bubble sort by StarNum, highest first; equal stars are never swapped, so they keep their
    /// load order. Example: stars [1, 3, 2] become [3, 2, 1] and get sibling indices start,
    /// start+1, start+2.
    /// </summary>
    private void SortComboItems(List<ComBoItem> cbList, int startSiblingIndex) {
        if(cbList.Count < 2) { return; }

        int idx = startSiblingIndex;

        for(int i = 0; i < cbList.Count - 1; i++) {
            for(int j = 0; j < cbList.Count - 1 - i; j++) {
                if(cbList[j].ItemInfo.StarNum < cbList[j + 1].ItemInfo.StarNum) {
                    ComBoItem temp = cbList[j];
                    cbList[j] = cbList[j + 1];
                    cbList[j + 1] = temp;
                }
            }
        }

        for(int i = 0; i < cbList.Count; i++) {
            cbList[i].transform.SetSiblingIndex(idx + i);
        }
    }
    //重载item
    public void ReflashItem(int id, int PartType) {
        // Refreshes every list item whose ID and PartType both match, not just the first one.
        for(int i = 0; i < ComBoItemList.Count; i++) {
            if(ComBoItemList[i].ID == id
                && ComBoItemList[i].PartType == PartType) {
                ComBoItemList[i].Reflash();
            }
        }
    }
    //合成
    public void Compose(bool check) {
        CloseTips();
        if(CanCompose()) {
            if(IsCostCoin(-1)) {
                if(long.Parse(Singleton<GlobaldataManager>.Instance.coinNum) < GetCostNum(-1)) {
                    ShowTips.Instance.Show("金币不足");
                    return;
                }
            } else {
                if(Singleton<GlobaldataManager>.Instance.DiamondNum < GetCostNum(-1)) {
                    ShowTips.Instance.Show("钻石不足");
                    return;
                }
            }
        } else {
            ShowTips.Instance.Show("卡片不足");
            return;
        }
        if((IsNormal ? Singleton<GlobaldataManager>.Instance.NComposePower : Singleton<GlobaldataManager>.Instance.EComposePower) <= 0) {
            ShowTips.Instance.Show("能量不足");
            return;
        }
        if(Composing)
            return;
        if(SelectedList.Count != 5)
            return;
        // Target buttons stay disabled until ComposeResult enables them again, so the target
        // cannot change while SelectedList still holds the consumed parts.
        foreach(var item in TargetRarityItem)
            item.SetBtnEnable(false);
        Composing = true;
        CarPartItem[] deleteItems = SelectedList.ToArray();
        CollectionHelper.Select(deleteItems, (partitem => partitem.ID));
        //删除消耗的零件
        for(int i = 0; i < SelectedList.Count; i++) {
            Singleton<GlobaldataManager>.Instance.RemovePartItem(SelectedList[i]);
            Singleton<OperatDB>.Instance.DeletePart(SelectedList[i].PartType, SelectedList[i].ID);
        }
        MonoSingleton_OnlyGM<ChangePartUI>.instance.RemoveObjects(deleteItems);
        MonoSingleton_OnlyGM<NewGameManager>.Instance.SetCoinText();
        if(Singleton<GlobaldataManager>.Instance.isFirstOpenCompose) {
            Singleton<GlobaldataManager>.Instance.isFirstOpenCompose = false;
            GuideManager.Instance.Hide();
        }
        // LoadItems rebuilds the list from the updated data, so the consumed parts disappear from
        // it.
        LoadItems();
        SetButton();
        ComposeCost();
        PlayComposeEffect();
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.ComposeProps, 1.0f);
        if(IsNormal) {
            // Energy falls by one; reaching 2, which happens on the first merge from a full
            // counter of 3, triggers ConsumeEnergyCallback with 0 for normal and 1 otherwise.
            Singleton<GlobaldataManager>.Instance.NComposePower = Singleton<GlobaldataManager>.Instance.NComposePower - 1;
            //提示是否开启组合能量
            if(Singleton<GlobaldataManager>.Instance.NComposePower == 2) {
                MonoSingleton_OnlyGM<NewGameManager>.instance.ConsumeEnergyCallback(0);
            }
        } else {
            Singleton<GlobaldataManager>.Instance.EComposePower = Singleton<GlobaldataManager>.Instance.EComposePower - 1;
            if(Singleton<GlobaldataManager>.Instance.EComposePower == 2) {
                MonoSingleton_OnlyGM<NewGameManager>.instance.ConsumeEnergyCallback(1);
            }
        }
        SetPower();
        if(CheckRePoint()) {
            if(IsNormal)
                MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(3, true);
            else
                MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(4, Singleton<GlobaldataManager>.Instance.level >= 20);
        } else
        if(IsNormal)
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(3, false);
        else
            MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(4, false);
    }

    public void PlayComposeEffect() {
        HeChengEffectObj = HeChengEffectList[CurIndex];
        // The effect object is switched off before being switched on again, so its animation
        // restarts even if it was still active.
        HeChengEffectObj.SetActive(false);
        HeChengAnimator.SetBool("hecheng", true);
        HeChengEffectObj.SetActive(true);
        StartCoroutine(CleanEffect());
        // The mask stays up until CleanEffect hides it 2.1 seconds later.
        MonoSingleton_OnlyGM<MainPage>.Instance.flyBoxMask.SetActive(true);
    }
    public IEnumerator CleanEffect() {
        yield return new WaitForSeconds(2.1f);
        CurCarAnimator.SetBool("ZhenDong", true);
        HeChengEffectObj.SetActive(false);
        MonoSingleton_OnlyGM<MainPage>.Instance.flyBoxMask.SetActive(false);
    }
    /// <summary>
    /// For each of the three target slots j, counts unused parts of rarity j + base (base 0 for
    /// normal, 3 otherwise) and stops at five. A slot's red point shows when it has five or more
    /// candidates and its own rarity is affordable. The result is true when at least one slot
    /// reaches five and at least one target red point is active.
    /// </summary>
    public bool CheckRePoint() {
        int rarity = IsNormal ? 0 : 3;
        int num = 0;
        for(int j = 0; j < 3; j++) {
            int idx = 0;
            for(int k = 0; k < Singleton<GlobaldataManager>.Instance.ParsInfos.Count; k++) {
                for(int i = 0; i < Singleton<GlobaldataManager>.Instance.ParsInfos[k].Count; i++) {
                    CarPartItem info = Singleton<GlobaldataManager>.Instance.ParsInfos[k][i];
                    if(info.Rarity == j + rarity
                        && !Singleton<GlobaldataManager>.Instance.CheckIsUse(info.PartType, info.ID)) {
                        idx++;
                        if(idx >= 5)
                            break;
                    }
                }
                if(idx >= 5)
                    break;
            }
            if(IsNormal)
                TargetRarityItem[j].SetRedPoint(idx >= 5&& _CheckCanShowRedPoint(TargetRarityItem[j].Rarity));
            else
                TargetRarityItem[j].SetRedPoint(idx >= 5&& _CheckCanShowRedPoint(TargetRarityItem[j].Rarity));
            if(idx >= 5)
                num++;
        }
        if(!_CheckCanShowBottonRedPoint())
            return false;
        return num > 0;
    }

    //合成结果
    public void ComposeResult() {
        Composing = false;
        foreach(var item in TargetRarityItem)
            item.SetBtnEnable(true);
        int targetRarity = CurTarRarity;
        int targetPartType = CurIndex;
        // SelectedList never holds more than five parts, so this fixed-size array is large enough.
        int[] PartTypelist = new int[5];
        for(int i = 0; i < SelectedList.Count; i++) {
            PartTypelist[i] = SelectedList[i].PartType;
        }
        targetPartType = PartTypelist[Random.Range(0, PartTypelist.Length)];
        int[] resultInfo = GetMaxHighLevel();
        targetPartType = resultInfo[1];
        List<int> gettedParList = new List<int>();
        foreach(int tempKey in Singleton<GlobaldataManager>.Instance.ParsHandBook.Keys) {
            if(Singleton<GlobaldataManager>.Instance.ParsHandBook[tempKey].Rarity == targetRarity
                && Singleton<GlobaldataManager>.Instance.ParsHandBook[tempKey].PartType == targetPartType) {
                gettedParList.Add(Singleton<GlobaldataManager>.Instance.ParsHandBook[tempKey].ID);
            }
        }
        int id = gettedParList[Random.Range(0, gettedParList.Count)];
        Singleton<GlobaldataManager>.Instance.GetParts(id, 1, true, GetMaxHighLevel()[0]);
        MonoSingleton_OnlyGM<ChangePartUI>.instance.GetParts(id, true);
        ComposeResultUI.SetInfo(id, GetMaxHighLevel()[0], CurIndex);
        CleanSelected();
    }

    /// <summary>
    /// Returns {star level, part type} of the first part with the highest StarNum, since only a
    /// strictly higher count replaces it. Example: stars [1, 2, 2] with types [a, b, c] give {2,
    /// b}.
    /// </summary>
    public int[] GetMaxHighLevel() {
        int[] resultInfo = new int[2];//starLevel-partType
        int level = SelectedList[0].StarNum;
        int partType = SelectedList[0].PartType;
        for(int i = 1; i < SelectedList.Count; i++) {
            if(SelectedList[i].StarNum > level) {
                level = SelectedList[i].StarNum;
                partType = SelectedList[i].PartType;
            }
        }
        resultInfo[0] = level;
        resultInfo[1] = partType;
        return resultInfo;
    }

    /// <summary>
    /// True when any selected part has more than one star.
    /// </summary>
    private bool CheckInCludHighLevel() {
        for(int i = 0; i < SelectedList.Count; i++) {
            if(SelectedList[i].StarNum > 1) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An argument of -1 means the current target. Rarities up to 2 cost coins and higher ones cost
    /// diamonds.
    /// </summary>
    private bool IsCostCoin(int rarity = -1) {
        int tempLevel;
        if(rarity != -1) { tempLevel = rarity; } else {
            tempLevel = CurTarRarity;
        }
        if(tempLevel <= 2) {
            return true;
        } else { return false; }
    }

    private bool Composing = false;

    /// <summary>
    /// Example: target 2 costs 10000 coins and target 4 costs 100 diamonds; any rarity not listed
    /// costs 0.
    /// </summary>
    private int GetCostNum(int rarity = -1) {
        int tempLevel;
        if(rarity != -1) { tempLevel = rarity; } else {
            tempLevel = CurTarRarity;
        }
        switch(tempLevel) {
            case 1: return 2000;
            case 2: return 10000;
            case 3: return 50;
            case 4: return 100;
            case 5: return 150;
            case 6: return 200;
            default: return 0;
        }
    }

    private bool CanCompose() {
        if(SelectedList.Count < 5) {
            return false;
        }
        //没选满5件零件
        if(IsCostCoin()) {
            // coinNum is stored as a string and parsed each time; long.Parse throws on a
            // non-numeric value.
            if(long.Parse(Singleton<GlobaldataManager>.Instance.coinNum) < GetCostNum()) {
                return false;
            }
        } else {
            if(Singleton<GlobaldataManager>.Instance.DiamondNum < GetCostNum()) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Looks only at how many candidates are listed, not at the current selection.
    /// </summary>
    private bool CanQuickCompose() {
        if(ComBoItemList.Count < 5) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks only whether the given rarity is affordable, regardless of how many parts are
    /// available or selected.
    /// </summary>
    private bool _CheckCanShowRedPoint(int rarity) {
        if(IsCostCoin(rarity)) {
            if(long.Parse(Singleton<GlobaldataManager>.Instance.coinNum) < GetCostNum(rarity)) {
                return false;
            }
        } else {
            if(Singleton<GlobaldataManager>.Instance.DiamondNum < GetCostNum(rarity)) {
                return false;
            }
        }
        return true;
    }

    private bool _CheckCanShowBottonRedPoint() {
        return TargetRarityItem[0].RePoint.activeSelf || TargetRarityItem[1].RePoint.activeSelf || TargetRarityItem[2].RePoint.activeSelf;
    }
    //合成需要花费货币
    private void ComposeCost() {
        if(IsCostCoin()) {
            Singleton<GlobaldataManager>.Instance.SubCoin(GetCostNum());
            MonoSingleton_OnlyGM<NewGameManager>.instance.SetCoinText();
            return;
        }
        Singleton<GlobaldataManager>.Instance.DiamondNum -= GetCostNum();
        MonoSingleton_OnlyGM<NewGameManager>.instance.SetDiamondText();
    }

    /// <summary>
    /// For each selected part, adds BaseCostCoin + j * CostCoin for j from StarNum - 1 down to 1,
    /// using that part's own property row. Example: 3 stars, base 100, step 50 gives 200 + 150 =
    /// 350, and a one-star part adds nothing.
    /// </summary>
    public int GetCostSelectedCostCoin() {
        int cost = 0;
        CarPartItem partInfo;
        PartProperty partProperty;
        for(int i = 0; i < SelectedList.Count; i++) {
            partInfo = SelectedList[i];
            partProperty = Singleton<CarComponentManager>.Instance.GetPartProperty(
                        partInfo.PartType, partInfo.Rarity, partInfo.StarNum);
            for(int j = partInfo.StarNum - 1; j > 0; j--) {
                cost += partProperty.BaseCostCoin + j * partProperty.CostCoin;
            }
        }
        return cost;
    }

    public void QuickCompose() {
        if(CanQuickCompose()) {
            if(IsCostCoin()) {
                if(long.Parse(Singleton<GlobaldataManager>.Instance.coinNum) < GetCostNum()) {
                    ShowTips.Instance.Show("金币不足");
                    return;
                }
            } else {
                if(Singleton<GlobaldataManager>.Instance.DiamondNum < GetCostNum()) {
                    ShowTips.Instance.Show("钻石不足");
                    return;
                }
            }
        } else {
            ShowTips.Instance.Show("卡片不足");
            return;
        }
        //选中相应数量的零件并合成
        if(ComBoItemList.Count >= 5) {
            // Clears the previous selection, resets every item's look, and clicks the first five
            // list entries, which are the highest-star ones after SortComboItems.
            CleanSelected();
            foreach(ComBoItem item in ComBoItemList)
                item.SetSelected(false);
            for(int i = 0; i < 5; i++) {
                ComBoItemList[i].BeClick();
            }
            // Compose repeats all of its checks and merges only if those clicks left exactly five
            // parts in SelectedList.
            Compose(false);
        }
    }
}
