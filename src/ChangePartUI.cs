/*
 * Drives the part-refit screen. It builds a preview car from the player's equipped body, weapon
 * and wheel, and fills one PartChooseUI list per part type with owned items and with handbook
 * entries still locked. Equipping, levelling up or gaining a part all go through the shared
 * Builder, then refresh the stat texts, the animated sword number, the list order and the up/down
 * and red-point markers. ReflashSort has to run before ReflashSword, because the markers compare
 * each item with the one at index 0, which the sort puts first. Builder is found in LoadCar, so
 * LoadUI must run before any other call that uses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangePartUI : MonoSingleton_OnlyGM<ChangePartUI>
{
    public PartChooseUI[] ChooseUIs;
    /// <summary>
    /// One red-point object per tab, indexed the same as ChooseUIs; CheckHasRedPoint turns on the
    /// menu red point when any of them is active.
    /// </summary>
    public GameObject[] ToggleRedPoints;
    public Transform[] UIRoots;
    private CharacterCarBuilder Builder;
    public Transform CarRoot;
    public Text HpText;
    public Text SpeedText;
    public Text AttackText;
    public Text CriptText;
    public PartDetailUI DetailUI;
    public Transform BodySkill;
    public Transform WeaponSkill;
    public Transform WheelSkill;
    public PressButton RotateCarBtn;
    public GameObject UseEffect;
    public GameObject UnLockRoot;
    public GameObject LockRoot;
    public Text SwordText;
    public PropertyBox propertyBox;
    public JumpingNumberTextComponent JumpController;
    public SwordShower _SwordShower;
    /// <summary>
    /// Sword value last shown, so that SetSword can animate from it to the builder's new value.
    /// </summary>
    private int CurSword;

    /// <summary>
    /// Sprite cache filled once in Awake; each key is a sprite name, with or without the "big_"
    /// prefix.
    /// </summary>
    private Dictionary<string, Sprite> _Dic = new Dictionary<string, Sprite>();
    public void ShowPropertyBox()
    {
        propertyBox.Show();
    }
    void Awake()
    {
        LoadRes();
    }
    /// <summary>
    /// With big set, "big_" is prefixed to the key. A name LoadRes did not add throws
    /// KeyNotFoundException.
    /// </summary>
    public Sprite GetSprite(string spritename, bool big = false)
    {
        return _Dic[(big ? "big_" : "") + spritename];
    }
    void Start()
    {
        JumpController = GetComponent<JumpingNumberTextComponent>();
        // Starts the preview car turned 30 degrees about its own Y axis; RotateCar then adds the
        // horizontal drag delta on top of this.
        CarRoot.Rotate(new Vector3(0, 30, 0), Space.Self);
        RotateCarBtn.OnPressDelegate = RotateCar;
        if (DetailUI != null)
        {
            DetailUI.UseCallBack = UsePartCall;
            DetailUI.LevelUpCallBack = LevelUp;
        }

        LoadUI();

        // The two roots are exclusive: level 0 or below shows only LockRoot, and level 1 or above
        // shows only UnLockRoot.
        UnLockRoot.SetActive(Singleton<GlobaldataManager>.Instance.level >= 1);
        LockRoot.SetActive(Singleton<GlobaldataManager>.Instance.level <= 0);

    }
    /// <summary>
    /// Each item is removed from the first list that accepts it. The lists are then re-sorted so
    /// that index 0 is again the top item.
    /// </summary>
    public void RemoveObjects(CarPartItem[] partItems)
    {

        for (int i = 0; i < partItems.Length; i++)
        {
            for (int j = 0; j < ChooseUIs.Length; j++)
            {
                if (ChooseUIs[j].RemoveItem(partItems[i]))
                {
                    break;
                }
            }
        }
        ReflashSort();
    }
    /// <summary>
    /// index selects the part type: 0 is body, 1 is weapon, and any other value is wheel. The
    /// equipped item is found by ID in that type's owned list, and it is shown with the config for
    /// its rarity and star level.
    /// </summary>
    public void SkillIconClick(int index)
    {
        CarPartItem component;
        PartProperty configForIndex;
        if (index == 0)
        {
            component = Singleton<GlobaldataManager>.Instance.ParsInfos[index].Find((CarPartItem p) => p.ID == Singleton<GlobaldataManager>.Instance.PlayerBodyConfig.ID);
            configForIndex = Singleton<GetCarBodyConfig>.Instance.GetConfig(component.Rarity, component.StarNum);
        }
        else if (index == 1)
        {
            component = Singleton<GlobaldataManager>.Instance.ParsInfos[index].Find((CarPartItem p) => p.ID == Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig.ID);
            configForIndex = Singleton<GetWeaponConfig>.Instance.GetConfig(component.Rarity, component.StarNum);
        }
        else
        {
            component = Singleton<GlobaldataManager>.Instance.ParsInfos[index].Find((CarPartItem p) => p.ID == Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.ID);
            configForIndex = Singleton<GetCarWhellConfig>.Instance.GetConfig(component.Rarity, component.StarNum);
        }
        ChangePartUI.instance.DetailUI.Show();
        ChangePartUI.instance.DetailUI.ShowDetail(component, configForIndex);
        ChangePartUI.instance.DetailUI.SetSword(configForIndex.ParSword(component.StarNum));
    }
    public void RotateCar(Vector2 delta)
    {
        CarRoot.Rotate(new Vector3(0, delta.x, 0), Space.Self);
    }

    /// <summary>
    /// Equipment and car stats are reloaded only when the upgraded part is currently equipped in
    /// one of the three slots. The part's list entry, sword markers and compose list are refreshed
    /// in every case.
    /// </summary>
    public void LevelUp(int id, int parttype, int nowlevel)
    {
        if (Singleton<GlobaldataManager>.Instance.PlayerBodyConfig.ID == id ||
            Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig.ID == id ||
           Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.ID == id)
        {
            Singleton<OperatDB>.Instance.LoadPlayerEquipment();
            Builder.SetCarProperty();
            SetCarPropertyText();
            SetSword();
        }
        ChooseUIs[parttype].ReLoadItem(id);
        if (Singleton<GlobaldataManager>.Instance.isFirstOpenRefit)
        {
            GuideManager.Instance.ShowRefitGuide_2();
        }
        ReflashSword(parttype);

        ComposeManager.instance.ReflashItem(id, parttype);

    }

    public void UsePartCall(CarPartItem item)
    {

        // The choice is saved under the item's ID, while the preview model is swapped using its
        // PartID.
        Singleton<OperatDB>.Instance.UpDataEquipPart(item.PartType, item.ID);
        Builder.ChangePart(item.PartType, item.PartID);
        Builder.SetCarProperty();
        foreach (var  trans in Builder.GetComponentsInChildren<Transform>())
        {
            // Objects of the new part get the same layer 17 that LoadCar gives the whole car.
            trans.gameObject.layer = 17;

        }
        SetCarPropertyText();
        SetSword();
        ReflashSort();
        // Turning UseEffect off and then on again restarts it, even when it is already active.
        UseEffect.SetActive(false);
        UseEffect.SetActive(true);
        // The first equip ends the first-time refit guide, so the flag is cleared and the guide
        // hidden.
        if (Singleton<GlobaldataManager>.Instance.isFirstOpenRefit)
        {
            Singleton<GlobaldataManager>.Instance.isFirstOpenRefit = false;
            GuideManager.Instance.Hide();
        }
        ReflashSword(item.PartType);


        ComposeManager.instance.LoadItems();
        // Rarity below 3 refreshes compose red point 0, and any other rarity refreshes 1. For
        // example, rarity 2 gives 0 and rarity 4 gives 1.
        ComposeManager.instance.ReflashRePoint(item.Rarity < 3 ? 0 : 1);
    }
    /// <summary>
    /// When NeedRemove is set, the part's locked handbook entry is removed first. The new owned
    /// item is then looked up by the database's LastInsertId, not by partID.
    /// </summary>
    public void GetParts(int partID, bool isNew)
    {
        int type = Singleton<GlobaldataManager>.Instance.ParsHandBook[partID].PartType;

        if (Singleton<GlobaldataManager>.Instance.NeedRemove)
        {
            ChooseUIs[type].RemoveLockItem(partID);
        }
        CarPartItem unlockItem = Singleton<GlobaldataManager>.Instance.ParsInfos[type].Find(i=> i.ID==Singleton<GlobaldataManager>.Instance.LastInsertId);

        // With no matching item, the method logs and returns before adding anything or refreshing
        // any list.
        if (unlockItem == null)
        {
            Debug.Log("EEOR NO UNLOckItem");
            return;
        }

        ChooseUIs[type].AddUnlockItem(unlockItem);

        ComposeManager.instance.ReflashRePoint( unlockItem.Rarity < 3 ? 0 : 1);

        ReflashSort();
        ReflashSword(type);

        MonoSingleton_OnlyGM<ComposeManager>.instance.LoadItems();


    }
    public void LoadUI()
    {
        InitToggle();
        LoadCar();
        // ParsInfos holds one owned-item list per part type, indexed like ChooseUIs. Each list
        // also gets its type's still-locked handbook entries.
        for (int i = 0; i < Singleton<GlobaldataManager>.Instance.ParsInfos.Count; i++)
        {
            ChooseUIs[i].LoadUnLockItem(Singleton<GlobaldataManager>.Instance.ParsInfos[i]);
            ChooseUIs[i].LoadLockItem(GetHandBookWithTypeIndex(i));
        }
        ReflashRePoint();
        ReflashSort();
        SetCarPropertyText();
        // On first load, init writes the sword text directly, without a tween, and records it in
        // CurSword.
        SetSword(true);
        ReflashSword();
    }
    public void SetSword(bool init=false)
    {
        if (init)
        {
            SwordText.text = Utility.GetNumString(Builder.Sword);
            CurSword = Builder.Sword;
        }
        else
        {
            if (CurSword != Builder.Sword)
            {
                // The old and new values are copied into locals, so the tween counts the text from
                // the old sword to the new one over one second. For example, from 120 to 150.
                int toSword = Builder.Sword;

                int fromSword = CurSword;
                DOTween.To(() => fromSword, (value) => { SwordText.text = Utility.GetNumString(value); }, toSword, 1);
                _SwordShower.ShowSwordChange(CurSword,Builder.Sword);
            }
            // CurSword is updated even when it has not changed, so the next call compares against
            // the value now shown.
            CurSword = Builder.Sword;
        }


    }
    public void ReflashSort()
    {
        for (int i = 0; i < ChooseUIs.Length; i++)
        {
            // Sort followed by Reverse puts items in descending order of their comparison. Index 0
            // gets the in-use tip, and sibling order follows the list.
            ChooseUIs[i].UnLockItems.Sort();
            ChooseUIs[i].UnLockItems.Reverse();
            for (int j = 0; j < ChooseUIs[i].UnLockItems.Count; j++)
            {
                ChooseUIs[i].UnLockItems[j].ShowUsedTips(j == 0);
                ChooseUIs[i].UnLockItems[j].transform.SetSiblingIndex(j);
            }
        }
        ReflashTable();
    }
    public void ReflashTable()
    {
        // Skipped while this object is inactive, because StartCoroutine cannot start a coroutine
        // there.
        if (!gameObject.activeSelf)
            return;

        for (int i = 0; i < ChooseUIs.Length; i++)
        {
            StartCoroutine(ChooseUIs[i].Rebuild());
        }
    }

    /// <summary>
    /// Waits half a second and then forces the given layout to rebuild at once.
    /// </summary>
    IEnumerator UpdateLayout(RectTransform rect)
    {
        yield return new WaitForSeconds(0.5f);
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }

    /// <summary>
    /// A Partype of -1 refreshes every list; any other value refreshes only that type's list. Each
    /// list must hold at least one item, since index 0 is read. Each later item's tip shows only
    /// when its sword differs from index 0's, and the second argument says whether it is higher.
    /// For example, 80 against 100 shows down and 120 shows up.
    /// </summary>
    public void ReflashSword(int Partype = -1)
    {
        if (Partype == -1)
        {
            for (int i = 0; i < ChooseUIs.Length; i++)
            {
                ChooseUIs[i].UnLockItems[0].ShowUpDownTips(false, true);
                for (int j = 1; j < ChooseUIs[i].UnLockItems.Count; j++)
                {
                    ChooseUIs[i].UnLockItems[j].ShowRedPoint(false);
                    ChooseUIs[i].UnLockItems[j].ShowUpDownTips(!(ChooseUIs[i].UnLockItems[j].Sword == ChooseUIs[i].UnLockItems[0].Sword), (ChooseUIs[i].UnLockItems[j].Sword > ChooseUIs[i].UnLockItems[0].Sword));
                }
            }
        }
        else
        {
            int index = Partype;
            ChooseUIs[index].UnLockItems[0].ShowUpDownTips(false, true);
            for (int j = 1; j < ChooseUIs[index].UnLockItems.Count; j++)
            {
                ChooseUIs[index].UnLockItems[j].ShowRedPoint(false);
                ChooseUIs[index].UnLockItems[j].ShowUpDownTips(!(ChooseUIs[index].UnLockItems[j].Sword == ChooseUIs[index].UnLockItems[0].Sword), (ChooseUIs[index].UnLockItems[j].Sword > ChooseUIs[index].UnLockItems[0].Sword));
            }
        }
        // After the item markers, the top items' red points and then the tab and menu red points
        // are recomputed in that order, since each reads the one before.
        ReflashRePoint();
        for (int i = 0; i < ChooseUIs.Length; i++)
        {
            CheckToggleRed(i);
        }
        CheckHasRedPoint();
    }
    public void CheckHasRedPoint()
    {
        bool show=false;
        for (int i = 0; i < ToggleRedPoints.Length; i++)
        {
            if (ToggleRedPoints[i].activeSelf)
            {
                show = true;
            }
        }
        NewGameManager.instance.ShowRedPoint(1,show);
    }
    public void CheckToggleRed(int index)
    {
        if (ChooseUIs.Length < index)
        {
            return;
        }
        // The tab shows a red point when any item in its list has one active.
        bool show = false;
        for (int i = 0; i < ChooseUIs[index].UnLockItems.Count; i++)
        {
            if (ChooseUIs[index].UnLockItems[i].RedPoint.activeSelf)
            {
                show = true;
                break;
            }
        }
        ToggleRedPoints[index].SetActive(show);
    }
    public void ReflashRePoint()
    {
        for (int i = 0; i < ChooseUIs.Length; i++)
        {
            // Only the top item of each list gets a red point, shown when CarComponentManager
            // reports that its PartID can level up.
            ChooseUIs[i].UnLockItems[0].ShowRedPoint(Singleton<CarComponentManager>.Instance.CheckCanLevelUp( ChooseUIs[i].UnLockItems[0].PartID));
        }
    }
    private void LoadRes()
    {
        // Each sprite is loaded twice, once with the "big_" prefix and once without, under
        // matching keys. That covers the enough/not-enough pair and four rarity strings per
        // prefix. Dictionary.Add throws on a repeated key, so this must run only once.
        string[] pStrs = new string[] { "big_", "" };
        for (int i = 0; i < pStrs.Length; i++)
        {
            _Dic.Add(pStrs[i] + "enought", Resources.Load<Sprite>("UI/GaiZhuang/" + pStrs[i] + "enought"));
            _Dic.Add(pStrs[i] + "notenought", Resources.Load<Sprite>("UI/GaiZhuang/" + pStrs[i] + "notenought"));
            for (int j = 0; j < 4; j++)
            {
                _Dic.Add(pStrs[i] + PartRarity.GetRarityString(j), Resources.Load<Sprite>("UI/GaiZhuang/" + pStrs[i] + PartRarity.GetRarityString(j)));
            }
        }
    }
    public void SetCarPropertyText()
    {

        HpText.text = Utility.GetNumString(Builder.GetBodyProperty().Hp) + "";

        // Speed is shown as a percentage above 100, so a SpeedUpRatio of 0.25 gives "125%". Crit
        // is scaled the same way, so 0.1 gives "10%".
        SpeedText.text = (100 + Builder.GetWheelProperty().SpeedUpRatio * 100) + "%";
        CriptText.text = (Builder.GetWeaponProperty().Crit * 100).ToString() + "%";

        AttackText.text = Utility.GetNumString(Builder.GetWeaponProperty().Attack);


        BodySkill.gameObject.SetActive(Builder.GetBodyProperty().HasSkill);
        WeaponSkill.gameObject.SetActive(Builder.GetWeaponProperty().HasSkill);
        WheelSkill.gameObject.SetActive(Builder.GetWheelProperty().HasSkill);

        if (Builder.GetBodyProperty().HasSkill)
        {
            // Each skill icon is loaded from the skill config of the equipped part's PartID into
            // the child image at tubiao/jineng.
            BodySkill.Find("tubiao/jineng").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillIcon/" + Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(Builder.BodyPartID).skillIconName);
        }
        if (Builder.GetWeaponProperty().HasSkill)
        {
            WeaponSkill.Find("tubiao/jineng").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillIcon/" + Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(Builder.WeaponPartID).skillIconName);
        }
        if (Builder.GetWheelProperty().HasSkill)
        {
            WheelSkill.Find("tubiao/jineng").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillIcon/" + Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(Builder.WheelPartID).skillIconName);
        }
    }
    public void LoadCar()
    {
        // Builder is assigned here and used by every later stat, sword and equip call.
        Builder = GetComponentInChildren<CharacterCarBuilder>();
        Builder.BuildCar(Singleton<GlobaldataManager>.Instance.PlayerBodyConfig.PartID, Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig.PartID, Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.PartID);

        Builder.SetCarProperty();
        foreach (var trans in Builder.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = 17;

        }
    }
    /// <summary>
    /// Collects the handbook entries of one part type whose UnLock is 0; LoadUI passes these to
    /// LoadLockItem.
    /// </summary>
    public List<CarPartHandBook> GetHandBookWithTypeIndex(int type)
    {
        List<CarPartHandBook> result = new List<CarPartHandBook>();
        CarPartHandBook temp;
        foreach (var item in Singleton<GlobaldataManager>.Instance.ParsHandBook.Keys)
        {
            temp = Singleton<GlobaldataManager>.Instance.ParsHandBook[item];
            if (temp.PartType == type && temp.UnLock == 0)
            {
                result.Add(temp);
            }
        }
        return result;
    }
    /// <summary>
    /// 初始化UI按钮
    /// </summary>
    public void InitToggle()
    {
        // Tab 0 is opened before any listener is attached, so this first selection goes through no
        // toggle callback.
        SelectBtnClick(0, true);
        Toggle[] btns = GetComponentsInChildren<Toggle>();

        for (int i = 0; i < btns.Length; i++)
        {
            Toggle btn = btns[i];
            btn.onValueChanged.AddListener((s) =>
            {
                // Each toggle's GameObject name must be its tab index as an integer, since
                // int.Parse throws otherwise.
                SelectBtnClick(int.Parse(btn.name), s);
            });
        }

    }
    /// <summary>
    /// 根据按钮任务响应
    /// </summary>
    /// <param name="index"></param>
    /// <param name="show"></param>
    public void SelectBtnClick(int index, bool show)
    {
        // All roots are hidden, then the chosen one is shown or left hidden according to show. The
        // chosen list reloads in both cases.
        for (int i = 0; i < UIRoots.Length; i++)
        {
            UIRoots[i].gameObject.SetActive(false);
        }
        UIRoots[index].gameObject.SetActive(show);
        UIRoots[index].GetComponent<PartChooseUI>().ReLoadItem();
    }

    /// <summary>
    /// On regaining focus, every owned item restarts its ad level-up timer. On losing focus, each
    /// item's pending ADTimeDown invokes are cancelled.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {

            foreach (var item in ChooseUIs)
            {
                foreach (var item2 in item.UnLockItems)
                {
                    item2.SetAdLevelUp();
                }
            }
        }
        else
        {

            foreach (var item in ChooseUIs)
            {
                foreach (var item2 in item.UnLockItems)
                {
                    item2.CancelInvoke("ADTimeDown");
                }
            }
        }
    }
}
