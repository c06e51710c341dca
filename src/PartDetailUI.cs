/*
 * Shows a popup with one car part's details and handles levelling that part up. ShowDetail fills
 * in the name, rarity, icon, two stat lines and the skill panel from the given PartProperty. When
 * the part can level up and is not locked, it adds previews of the next level and saves the
 * next-level config in NexPartPropertyInfo. LeveUpBtnClick either spends coins or, through
 * ADLevelUp, is triggered by a reward ad. It raises StarNum, saves the part, and then calls
 * ShowDetail again with the next config, so each level-up redraws the popup one level higher. When
 * a level-up lands on a multiple of 10, SetAdLevelUp may switch in the ad button and run a
 * once-a-second countdown, and ShowDetail, CloseClick and UseBtnClick cancel that countdown.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PartDetailUI : PopupManager
{
    public Text NameText;
    private JumpingNumberTextComponent jump;
    public GameObject LevelUpTips;
    /// <summary>
    /// Called with itemInfo after the popup hides in UseBtnClick.
    /// </summary>
    public UsePart UseCallBack;
    /// <summary>
    /// Called after each level-up with the part's ID, its type and the new StarNum.
    /// </summary>
    public LevelUp LevelUpCallBack;
    public Image RarityBg;
    public Image PartIcon;

    public Text CostGold;


    /// <summary>
    /// Set by ShowDetail and read by nearly every other method, so ShowDetail must run first;
    /// LeveUpBtnClick also changes its StarNum in place.
    /// </summary>
    CarPartItem itemInfo;
    PartProperty PartPropertyInfo;
    /// <summary>
    /// Assigned only when CanLevelUp is true; otherwise it keeps the config from an earlier
    /// ShowDetail call.
    /// </summary>
    PartProperty NexPartPropertyInfo;



    Image PercentImage;


    public Text PartTypeText;
    public Text LevelText;

    public Text RarityText;
    public Text EquipTips;
    public Text numText;
    public Image numImage;

    public Image ProperTyIcon1;
    public Text PropertyType1;
    public Text PropertyText1;

    public Transform ProRoot2;

    public Image ProperTyIcon2;
    public Text PropertyType2;
    public Text PropertyText2;

    public Image SkillIcon;
    public Text SkillNameText;
    public Text SkillDescText;
    /// <summary>
    /// False when the current config's CostCoin is -1, which hides the level-up controls and the
    /// next-level previews.
    /// </summary>
    bool CanLevelUp;

    public Button UseBtn;
    public GameObject UseDisableImage;

    public Button LevelUpBtn;
    public Button AdLevelUpBtn;
    public GameObject LevelUpDisableImage;
    public GameObject LevelUpRoot;
    public GameObject[] LevelUpEffect;

    public Animator IconAnimator;

    private int LastSword = 0;
    public GameObject[] LockObject;

    public Text SwordText;
    public GameObject LockTips;

    public GameObject NumRoot;

    public SwordShower _SwordShower;

    public override void Awake()
    {
        jump = GetComponentInChildren<JumpingNumberTextComponent>();
    }
    /// <summary>
    /// With from left at -1, the text is set at once. Otherwise DOTween counts an int from `from`
    /// to `to` over one second and writes each step. LastSword holds the target straight away,
    /// before the tween ends.
    /// </summary>
    public void SetSword(int to,int from = -1)
    {
        if(from == -1)
        {
            SwordText.text = Utility.GetNumString(to);
            LastSword = to;
            return;
        }
        DOTween.To(()=> from, xx => {
            SwordText.text = Utility.GetNumString(xx);
            },to, 1.0f);
        LastSword = to;
    }
    /// <summary>
    /// Turns off the sword display and every effect object so the popup does not reopen with
    /// leftover effects.
    /// </summary>
    private void OnDisable()
    {
        _SwordShower.Close();
        for (int i = 0; i < LevelUpEffect.Length; i++)
        {
            LevelUpEffect[i].SetActive(false);
        }
        for (int i = 0; i < LevelUpEffects.Length; i++)
        {
            LevelUpEffects[i].SetActive(false);
        }
    }
    public GameObject[] LevelUpEffects;

    /// <summary>
    /// Switching each object off and then on restarts it even if it is already active. Rarity is
    /// capped at 3, so rarity 5 uses LevelUpEffects[3]; the array needs at least four entries.
    /// </summary>
    public void ShowLevelUpEffect()
    {
        for (int i = 0; i < LevelUpEffect.Length; i++)
        {
            LevelUpEffect[i].SetActive(false);
            LevelUpEffect[i].SetActive(true);
        }
        int rarity = itemInfo.Rarity > 3 ? 3 : itemInfo.Rarity;
        LevelUpEffects[rarity].SetActive(false);
        LevelUpEffects[rarity].SetActive(true);
    }

    /// <summary>
    /// When Lock is true, the next-level previews are left out, lock tips are shown, and the use
    /// button, level-up button and count text are not updated.
    /// </summary>
    public void ShowDetail(CarPartItem item, PartProperty property,bool Lock = false)
    {
        // Stops any running countdown before SetAdLevelUp can start a new one; without this, two
        // repeating invokes would both count down.
        if(IsInvoking("_SuperADLvUpDown"))
        {
            CancelInvoke("_SuperADLvUpDown");
        }
        itemInfo = item;
        PartPropertyInfo = property;
        PartIcon.sprite = Singleton<CarComponentManager>.Instance.GetPartSpriteRes(item.PartID);
        PartIcon.SetNativeSize();
        RarityBg.sprite = MonoSingleton_OnlyGM<ChangePartUI>.instance.GetSprite(PartRarity.GetRarityString(item.Rarity), true);
        NameText.text = Singleton<GlobaldataManager>.Instance.ParsHandBook[itemInfo.PartID].Name + "(" + PartRarity.GetRarityName(item.Rarity) + ")";
        NameText.color = PartRarity.GetRarityColor(item.Rarity);
        CanLevelUp = PartPropertyInfo.CostCoin == -1 ? false : true;

        if (CanLevelUp)
        {
            // Next level's config, looked up by part type, rarity and StarNum + 1.
            NexPartPropertyInfo = GetPropertyConfig.GetConfig(item.PartType, item.Rarity, item.StarNum + 1);
        }
        SkillNameText.gameObject.SetActive(property.HasSkill);
        SkillIcon.gameObject.SetActive(property.HasSkill);
        SkillDescText.gameObject.SetActive(property.HasSkill);
        string PartType;
        AllSkillConfig allSkillConfig = null;
        if (property.HasSkill)
        {
            allSkillConfig = GetAllSkillCfg.Instance.GetSkillConfig(item.PartID);
        }
        // Type 0 and type 1 have their own branches, and any other value falls through to the
        // CarWheelProperty branch.
        if (itemInfo.PartType == 0)
        {
            PartType = "车身";
            CarBodyProperty info = property as CarBodyProperty;
            // CheckSkillLevel turns a star level into a skill level. The current and next skill
            // data are compared below so that only values which change get a preview.
            GodSkillData skillInfo = GetSkillConfig.Instance.GetConfig("God", Singleton<CarComponentManager>.Instance.CheckSkillLevel(itemInfo.StarNum)) as GodSkillData;
            GodSkillData NextSkillInfo = GetSkillConfig.Instance.GetConfig("God", Singleton<CarComponentManager>.Instance.CheckSkillLevel(itemInfo.StarNum + 1)) as GodSkillData;
            string HpAdd = string.Empty;
            string ContinueTimeAdd = string.Empty;
            string ColdTimeAdd = string.Empty;
            string Defence = string.Empty;
            if (CanLevelUp && !Lock)
            {
                CarBodyProperty Nextinfo = NexPartPropertyInfo as CarBodyProperty;
                // The preview shows the next config's per-level step, not the next total.
                HpAdd = "<color=#45ff3cff>+" + Nextinfo.HpUp + "</color>";
                Defence = "<color=#45ff3cff>+" + (int)Nextinfo.DefenceUp + "</color>";
                if (skillInfo.ContinueTime != NextSkillInfo.ContinueTime)
                {
                    ContinueTimeAdd = "<color=#45ff3cff>(" + NextSkillInfo.ContinueTime + ")</color>";
                }
                if (skillInfo.ColdTime!= NextSkillInfo.ColdTime)
                {
                    ColdTimeAdd = "<color=#45ff3cff>(" + NextSkillInfo.ColdTime + ")</color>";
                }
            }
            ProperTyIcon1.sprite = Resources.Load<Sprite>("UI/GaiZhuang/Property/Hp");
            PropertyType1.text = "血量";
            // Shown value is the base plus StarNum times the per-level step; for example, Hp 100
            // with HpUp 10 at StarNum 5 gives 150.
            PropertyText1.text = Utility.GetNumString(info.Hp + itemInfo.StarNum * info.HpUp) + " " + HpAdd;

            ProperTyIcon2.sprite = Resources.Load<Sprite>("UI/GaiZhuang/Property/Defence");
            PropertyType2.text = "防御";
            PropertyText2.text = ((int)(info.Defence + itemInfo.StarNum * info.DefenceUp)).ToString() + " " + Defence;
            
            if (info.HasSkill)
            {
                SkillIcon.sprite = Resources.Load<Sprite>("SkillIcon/" + allSkillConfig.skillIconName);
                SkillNameText.text = allSkillConfig.SkillName + "(" + Singleton<CarComponentManager>.Instance.CheckSkillLevel(item.StarNum) + "级)";
                // Descriptions are looked up by a zero-based index, so skill level 1 reads entry
                // 0.
                SkillDescText.text = GetAllSkillCfg.Instance.GetDescription(item.PartID, Singleton<CarComponentManager>.Instance.CheckSkillLevel(item.StarNum) - 1);
            }
            else
            {
                SkillDescText.text = "技能";
                SkillDescText.text = "无";
            }
        }
        else if (itemInfo.PartType == 1)
        {
            PartType = "武器";
            WeaponProperty info = property as WeaponProperty;
            BananaSkillData skillInfo = GetSkillConfig.Instance.GetConfig("Banana", Singleton<CarComponentManager>.Instance.CheckSkillLevel(itemInfo.StarNum)) as BananaSkillData;
            BananaSkillData NexSkillInfo = GetSkillConfig.Instance.GetConfig("Banana", Singleton<CarComponentManager>.Instance.CheckSkillLevel(itemInfo.StarNum + 1)) as BananaSkillData;
            string AttAck = string.Empty;
            string ContinueTimeAdd = string.Empty;
            string Crit = string.Empty;
            string ColdTimeAdd = string.Empty;
            if (CanLevelUp && !Lock)
            {
                WeaponProperty Nextinfo = NexPartPropertyInfo as WeaponProperty;
                AttAck = "<color=#45ff3cff>+" + Nextinfo.AttackUp + "</color>";
                // Rounded to two decimals, then shown as a truncated percentage; for example,
                // CritUp 0.05 is shown as +5%.
                Crit = "<color=#45ff3cff>+" + (int)(System.Math.Round(Nextinfo.CritUp, 2) * 100) + "%</color>";
                if(skillInfo.BananaNum != NexSkillInfo.BananaNum)
                {
                    ContinueTimeAdd = "<color=#45ff3cff>(" + NexSkillInfo.BananaNum + ")</color>";
                }
                if (skillInfo.ColdTime != NexSkillInfo.ColdTime)
                {
                    ColdTimeAdd = "<color=#45ff3cff>(" + NexSkillInfo.ColdTime + ")</color>";
                }
            }
            ProperTyIcon1.sprite = Resources.Load<Sprite>("UI/GaiZhuang/Property/Length");
            PropertyType1.text = "攻击力";
            PropertyText1.text = Utility.GetNumString(info.Attack + info.AttackUp * item.StarNum) + " " + AttAck;

            ProRoot2.gameObject.SetActive(true);
            ProperTyIcon2.sprite = Resources.Load<Sprite>("UI/GaiZhuang/Property/Baoji");
            PropertyType2.text = "暴击";
            // Crit is shown as the raw product times 100, with no rounding.
            PropertyText2.text = ((info.Crit + info.CritUp * item.StarNum) * 100).ToString() + "% " + Crit;

            if (info.HasSkill)
            {
                SkillIcon.sprite = Resources.Load<Sprite>("SkillIcon/" + allSkillConfig.skillIconName);
                SkillNameText.text = allSkillConfig.SkillName + "(" + Singleton<CarComponentManager>.Instance.CheckSkillLevel(item.StarNum) + "级)";
                SkillDescText.text = GetAllSkillCfg.Instance.GetDescription(item.PartID, Singleton<CarComponentManager>.Instance.CheckSkillLevel(item.StarNum) - 1);

            }
            else
            {
                SkillNameText.text = "技能";
                SkillDescText.text = "无";
            }

        }
        else
        {
            PartType = "车轮";
            CarWheelProperty info = property as CarWheelProperty;
            SpeedUpSkillData skillInfo = GetSkillConfig.Instance.GetConfig("Speed", Singleton<CarComponentManager>.Instance.CheckSkillLevel(itemInfo.StarNum)) as SpeedUpSkillData;
            SpeedUpSkillData NexSkillInfo = GetSkillConfig.Instance.GetConfig("Speed", Singleton<CarComponentManager>.Instance.CheckSkillLevel(itemInfo.StarNum + 1)) as SpeedUpSkillData;
            string Speed = string.Empty;
            string HpUpAdd = string.Empty;
            string SpeedRatio = string.Empty;
            string ColdTimeAdd = string.Empty;
            string HpResumeNumAdd = string.Empty;
            // Speed percentage, truncated and capped at 100. For example, 0.5 + 0.02 × 30 = 1.1
            // becomes 110, which is capped to 100; once capped, the speed preview below is left
            // out.
            int RealSpeed = (int)((info.SpeedUpRatio + info.SpeedUpRatioUp * itemInfo.StarNum) * 100);
            if (RealSpeed > 100)
            {
                RealSpeed = 100;
            }
            if (CanLevelUp && !Lock)
            {
                CarWheelProperty Nextinfo = NexPartPropertyInfo as CarWheelProperty;
                if (RealSpeed < 100)
                {
                    Speed = "<color=#45ff3cff>+" + (int)(System.Math.Round(Nextinfo.SpeedUpRatioUp, 2) * 100) + "%</color>";
                }
                HpResumeNumAdd = ("<color=#45ff3cff>+" + (int)Nextinfo.HpResumeNumUp + "</color>");
                if(skillInfo.SpeedUpRatio != NexSkillInfo.SpeedUpRatio)
                {
                    SpeedRatio = "<color=#45ff3cff>(" + (int)(System.Math.Round(NexSkillInfo.SpeedUpRatio, 2) * 100) + "%)</color>";
                    ColdTimeAdd = "";
                }
                if (skillInfo.ColdTime != NexSkillInfo.ColdTime)
                {
                    ColdTimeAdd = "<color=#45ff3cff>(" + NexSkillInfo.ColdTime + ")</color>";
                }

            }
            ProperTyIcon1.sprite = Resources.Load<Sprite>("UI/GaiZhuang/Property/Speed");
            PropertyType1.text = "速度";
            PropertyText1.text = RealSpeed + "% " + Speed;

            ProperTyIcon2.sprite = Resources.Load<Sprite>("UI/GaiZhuang/Property/HpUp");
            PropertyType2.text = "生命恢复";
            // Regeneration amount, base plus StarNum times its per-level step, truncated to an
            // int, with the next-level step added after it.
            PropertyText2.text = "3秒回复" + ((int)(info.HpResumeNum + itemInfo.StarNum * info.HpResumeNumUp)).ToString() + HpResumeNumAdd;

            if (info.HasSkill)
            {
                SkillIcon.sprite = Resources.Load<Sprite>("SkillIcon/" + allSkillConfig.skillIconName);
                SkillNameText.text = allSkillConfig.SkillName + "(" + Singleton<CarComponentManager>.Instance.CheckSkillLevel(item.StarNum) + "级)";
                SkillDescText.text = GetAllSkillCfg.Instance.GetDescription(item.PartID, Singleton<CarComponentManager>.Instance.CheckSkillLevel(item.StarNum) - 1);
            }
            else
            {
                SkillNameText.text = "技能";
                SkillDescText.text = "无";
            }

        }
        // Coin cost to go up from the current StarNum.
        CostGold.text = Utility.GetNumString(PartPropertyInfo.GetCostCoin(itemInfo.StarNum));
        PartTypeText.text = PartType;
        LevelText.text = item.StarNum.ToString() + "级";
        RarityText.text = PartRarity.GetRarityName(item.Rarity);
        RarityText.color = PartRarity.GetRarityColor(item.Rarity);
        EquipTips.text = PartRarity.GetUseAbleTips(itemInfo.Rarity);
        setStars(itemInfo.Rarity);
        // Fill is the ratio of owned chips to the chips required, and the 1f forces float
        // division; for example, 3 of 10 gives 0.3.
        numImage.fillAmount = item.Num / (property.CostChip * 1f);
        SetAdLevelUp();
        SetLockItem(Lock);
        if (!Lock)
        {
            SetUseEnable(PartRarity.GetCanUse(itemInfo.Rarity));
            LevelUpRoot.gameObject.SetActive(CanLevelUp);
            // Coins are stored as a string and parsed. The button is enabled only when levelling
            // is possible and the coins are at least the cost.
            SetLevelUpEnable(CanLevelUp && !(long.Parse(Singleton<GlobaldataManager>.Instance.coinNum) < PartPropertyInfo.GetCostCoin(itemInfo.StarNum)));
            numText.text = item.Num.ToString();
        }
    }
    /// <summary>
    /// Shows the first rarity − 3 stars; rarity 5 shows two, and rarity 3 or lower shows none.
    /// </summary>
    void setStars(int rarity)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < rarity - 3 ? true : false);
        }
    }
    public GameObject[] Stars;
    /// <summary>
    /// Runs every second while the ad button is active. It counts down and refreshes the label, and
    /// at zero it swaps back to the normal level-up button and stops itself.
    /// </summary>
    void _SuperADLvUpDown()
    {
        if (_superBoxCountDown <= 0)
        {
            AdLevelUpBtn.gameObject.SetActive(false);
            LevelUpBtn.gameObject.SetActive(true);
            CancelInvoke("_SuperADLvUpDown");
           
        }
        else
        {
            _superBoxCountDown--;
            SetLeveUpText();
        }
        
    }
    void SetLeveUpText()
    {
        LeveUpText.text = ExchangeNumber.ChangeTimeFormat(_superBoxCountDown);
    }
    /// <summary>
    /// Applies only when StarNum is a multiple of 10 and at least 50. It reads the time saved under
    /// the part's ID joined with its PartID, which LeveUpBtnClick writes. For example, a save 20
    /// minutes ago gives 1200 s elapsed and a 2400 s countdown; after an hour the normal button
    /// shows.
    /// </summary>
    public void SetAdLevelUp()
    {
        if (itemInfo.StarNum % 10 == 0 && itemInfo.StarNum >= 50)
        {
            System.TimeSpan SpareTime = DateTime.Now.Subtract(Singleton<GlobaldataManager>.Instance.GetPartLvUpTime(itemInfo.ID.ToString() + itemInfo.PartID.ToString()));
            if (SpareTime.TotalHours >= 1)
            {
                AdLevelUpBtn.gameObject.SetActive(false);
                LevelUpBtn.gameObject.SetActive(true);
            }
            else
            {
                AdLevelUpBtn.gameObject.SetActive(true);
                LevelUpBtn.gameObject.SetActive(false);
                _superBoxCountDown = 3600 - (int)SpareTime.TotalSeconds;
                InvokeRepeating("_SuperADLvUpDown", 0.0f, 1f);
            }
        }
        else
        {
            AdLevelUpBtn.gameObject.SetActive(false);
            LevelUpBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Hides every LockObject and shows the lock tip when the part is locked, and does the reverse
    /// otherwise.
    /// </summary>
    public void SetLockItem(bool IslockItem)
    {
        for (int i = 0; i < LockObject.Length; i++)
        {
            LockObject[i].SetActive(!IslockItem);
        }
        LockTips.SetActive(IslockItem);
    }
    /// <summary>
    /// Hides the use button when this part's ID matches the player's currently equipped config of
    /// the same type.
    /// </summary>
    public void SetUseEnable(bool enable)
    {
        //Use
        int ID = 0;
        if (itemInfo.PartType == 0)
        {
            ID = Singleton<GlobaldataManager>.Instance.PlayerBodyConfig.ID;
        }
        else if (itemInfo.PartType == 1)
        {
            ID = Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig.ID;
        }
        else
        {
            ID = Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.ID;
        }
        UseBtn.gameObject.SetActive(itemInfo.ID == ID ? false : true);
    }
    /// <summary>
    /// Turns the button component itself on or off and shows the overlay image when it is disabled.
    /// </summary>
    public void SetLevelUpEnable(bool enable)
    {
        LevelUpBtn.enabled = enable;
        LevelUpDisableImage.SetActive(!enable);
    }
    /// <summary>
    /// Stops the countdown and hides the sword display before closing, because the repeating invoke
    /// is not cancelled anywhere else when the popup closes.
    /// </summary>
    public void CloseClick()
    {
        if (IsInvoking("_SuperADLvUpDown"))
        {
            CancelInvoke("_SuperADLvUpDown");
        }
        _SwordShower.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void UseBtnClick()
    {
        if (IsInvoking("_SuperADLvUpDown"))
        {
            CancelInvoke("_SuperADLvUpDown");
        }
        _SwordShower.gameObject.SetActive(false);
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.equipProps, 1.0f);
        Hide();
        if (UseCallBack != null)
        {
            UseCallBack(itemInfo);
        }
    }

    public Text LeveUpText;
    int _superBoxCountDown;

    /// <summary>
    /// Without a connection it shows a tip and stops. Otherwise the reward-ad callback runs a free
    /// level-up, ignoring the callback's arguments.
    /// </summary>
    public void ADLevelUp()
    {
        if (CheckInternet.isConnetInternet() == false)
        {
            ShowTips.Instance.Show("广告加载中...");
            return;
        }
        MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd((bool b, int i, string s) =>
        {
            LeveUpBtnClick(false);
        }, false, 2);
    }
    /// <summary>
    /// The order matters. The effect, the sword change and the coin cost all use the old StarNum
    /// and the current config, and only then is StarNum raised. Reaching a multiple of 10 saves the
    /// time that SetAdLevelUp reads in the ShowDetail call below. NexPartPropertyInfo must be the
    /// config for the next level.
    /// </summary>
    public void LeveUpBtnClick(bool cost = true)
    {
        ShowLevelUpEffect();
        // Part-type tag passed to SendCostCoins along with the coin cost.
        string OP3 = itemInfo.PartType == 0 ? "cheshen" : (1 == itemInfo.PartType ? "wuqi" : "chellun");
        _SwordShower.ShowSwordChange(PartPropertyInfo.ParSword(itemInfo.StarNum), NexPartPropertyInfo.ParSword(itemInfo.StarNum + 1));
        SetSword(NexPartPropertyInfo.ParSword(itemInfo.StarNum + 1), PartPropertyInfo.ParSword(itemInfo.StarNum));
        if (cost)
        {
            JuLiangUN.Instance.SendCostCoins("coin", "gaizhuang_"+ OP3, PartPropertyInfo.GetCostCoin(itemInfo.StarNum).ToString());
        }
        if (cost)
        {
            Singleton<GlobaldataManager>.Instance.SubCoin(PartPropertyInfo.GetCostCoin(itemInfo.StarNum));
        }
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.UpgradeProps, 1.0f);
        itemInfo.StarNum++;
        if(itemInfo.StarNum % 10 == 0)
        {
            Singleton<GlobaldataManager>.Instance.SetPartLvUpTime(itemInfo.ID.ToString() + itemInfo.PartID.ToString(), DateTime.Now);
        }
        Singleton<OperatDB>.Instance.UpDataPart(itemInfo.PartType, itemInfo.ID, itemInfo.StarNum, itemInfo.Num);
        // Redraws the popup with the next config as the current one, which also reruns
        // SetAdLevelUp.
        ShowDetail(itemInfo, NexPartPropertyInfo);
        MonoSingleton_OnlyGM<NewGameManager>.Instance.SetCoinText();
        Singleton<GlobaldataManager>.Instance.SetRedPointCanShow(itemInfo.PartID);
        if (LevelUpCallBack != null)
        {
            LevelUpCallBack(itemInfo.ID, itemInfo.PartType, itemInfo.StarNum);
        }
    }
}
