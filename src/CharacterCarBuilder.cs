/*
 * Assembles a vehicle from three parts (body, weapon and wheel) and exposes their IDs, star
 * levels, properties and combat scores. BuildCar creates the body first because its BodyLink
 * supplies the anchor transforms that the weapon and wheel are built on. The bool overload then
 * writes the part properties, either from the player's configs or from per-rarity AI levels with
 * early-level overrides. It finally calls LinkComponent, which copies properties and skills into
 * the CharacterStatus and CharacterSkill on the same object. ChangePart and Rebuild reuse the
 * stored part IDs to tear down and recreate the models.
 */
using System.Collections.Generic;
using UnityEngine;
using Util;

public class CharacterCarBuilder : MonoBehaviour
{
    /// <summary>
    /// Set only by BuildUAV, which does not add it to _Parts.
    /// </summary>
    private CarComponent _UAVPart;
    /// <summary>
    /// Filled in build order: body, weapon, wheel. SetRanDomCarproperty and LinkComponent walk this
    /// list, so Rebuild must clear it before building again or every part would appear twice.
    /// </summary>
    private List<CarComponent> _Parts = new List<CarComponent>();
    /// <summary>
    /// Taken from the body's root model; it supplies the weapon, wheel and UAV anchor points.
    /// </summary>
    private BodyLink bodyLink;
    private Body _Body;
    private Weapon _Weapon;
    private Wheel _Wheel;
    private UAVProperty _UAV;
    private Transform ModelNode;

    /// <summary>
    /// Score built from part stats and star levels: a capped speed term, crit, defence, HP regen
    /// and skill levels, each with its own weight. Body and wheel skills count only at rarity
    /// exactly 3, the weapon skill at rarity 3 or more. It reads all three parts, so a car must
    /// already be built.
    /// </summary>
    public int UnChangeSword
    {
        get
        {
            // Crit is truncated after scaling to a percent, then weighted by 25, so crit 0.1 at
            // star 0 gives 10 × 25 = 250. For defence and regen the cast applies to the raw sum
            // before the weight, so fractions are dropped first.
            int s = 0;

            //速度
            float speedUp = (_Wheel.Property.SpeedUpRatio + _Wheel.PartStar * _Wheel.Property.SpeedUpRatioUp) * 100f;
            // Example: SpeedUpRatio 0.2, star 2, SpeedUpRatioUp 0.1 gives 0.4 × 100 = 40. The cap
            // keeps this at 100 or less, so the speed term adds at most 10000.
            if (speedUp > 100)
            {
                speedUp = 100;
            }
            s += (int)(speedUp * 100f);

            //暴击率
            s += (int)((_Weapon.Property.Crit + _Weapon.Property.CritUp * _Weapon.PartStar) * 100) * 25;

            //防御
            s += (int)(_Body.Property.Defence + _Body.Property.DefenceUp * _Body.PartStar) * 4;

            //回血
            s += (int)(_Wheel.Property.HpResumeNum + _Wheel.PartStar * _Wheel.Property.HpResumeNumUp) * 25;

            //本体技能
            if(_Body.Rarity == 3)
            {
                s += Singleton<CarComponentManager>.Instance.CheckSkillLevel(_Body.PartStar) * 100;
            }

            //武器技能
            if (_Weapon.Rarity >= 3)
            {
                s += Singleton<CarComponentManager>.Instance.CheckSkillLevel(_Weapon.PartStar) * 100;
            }

            //轮子技能
            if (_Wheel.Rarity == 3)
            {
                s += Singleton<CarComponentManager>.Instance.CheckSkillLevel(_Wheel.PartStar) * 100;
            }

            return s;
        }
    }

    public int BodyPartID
    {
        get
        {
            return _Body.PartID;
        }
    }
    public int WeaponPartID
    {
        get
        {
            return _Weapon.PartID;
        }
    }
    public int WheelPartID
    {
        get
        {
            return _Wheel.PartID;
        }
    }

    /// <summary>
    /// Unlike UnChangeSword, this leaves the scoring to each part's GetSword and sums the three
    /// results.
    /// </summary>
    public int Sword
    {
        get
        {
            int s = 0;
            s += _Body.GetSword();
            s += _Weapon.GetSword();
            s += _Wheel.GetSword();
            return s;
        }
    }

    public int BodyLev
    {
        get
        {
            return _Body.PartStar;
        }
    }

    public int WeaponLev
    {
        get
        {
            return _Weapon.PartStar;
        }
    }

    public int WheelLev
    {
        get
        {
            return _Wheel.PartStar;
        }
    }

  

    public CarBodyProperty GetBodyProperty()
    {
        return _Body.Property;
    }

    public WeaponProperty GetWeaponProperty()
    {
        return _Weapon.Property;
    }

    public CarWheelProperty GetWheelProperty()
    {
        return _Wheel.Property;
    }

    public UAVMove uavMove;

    public Transform CarModel
    {
        get
        {
            return ModelNode;
        }
    }

    /// <summary>
    /// Does nothing until all three parts exist. Otherwise it destroys the body's root model,
    /// clears the part list and builds again from the stored IDs through the int overload, which
    /// sets no properties and links no components.
    /// </summary>
    public void Rebuild()
    {
        if(_Body == null || _Weapon == null || _Wheel == null)
        {
            return;
        }
        Destroy(_Body.PartModel[0]);
        _Parts.Clear();
        BuildCar(_Body.PartID, _Weapon.PartID, _Wheel.PartID, 1);
    }

    /// <summary>
    /// Writes the new ID onto the existing part object, which Rebuild then reads back. 0 selects
    /// the body, 1 the weapon, and any other value the wheel.
    /// </summary>
    public void ChangePart(int PartType, int newPartId)
    {
        if (PartType == 0)
        {
            _Body.PartID = newPartId;
        }
        else if (PartType == 1)
        {
            _Weapon.PartID = newPartId;
        }
        else 
        {
            _Wheel.PartID = newPartId;

        }
        Rebuild();
    }

    /// <summary>
    /// Order matters: BuildWeapon and BuildWheel read bodyLink, which BuildBody sets. Returns the
    /// body's root model object.
    /// </summary>
    public GameObject BuildCar(int BodyId, int WeaponId, int WheelId, int isPlayer = 1)
    {
        BuildBody(BodyId);
        BuildWeapon(WeaponId);
        BuildWheel(WheelId);
        return _Body.PartModel[0];
    }

    #region 构建方法

    private void BuildBody(int id)
    {

        Body body = new Body();
        _Parts.Add(body);
        _Body = body;
        // The body is built under this object's transform, and its first model carries the
        // BodyLink.
        body.BuildModel(id, new Transform[1] { this.transform });

        bodyLink = body.PartModel[0].GetComponent<BodyLink>();
        ModelNode = body.PartModel[0].transform;
    }

    private void BuildWeapon(int id)
    {
        Weapon weapon = new Weapon();
        _Parts.Add(weapon);
        _Weapon = weapon;
        // Two anchors are passed: the forward and backward weapon points.
        weapon.BuildModel(id, new Transform[2] { bodyLink.WeaponPoint_Forward, bodyLink.WeaponPoint_Backward });
    }

    private void BuildWheel(int id)
    {
        Wheel wheel = new Wheel();
        _Parts.Add(wheel);
        _Wheel = wheel;
        wheel.BuildModel(id, bodyLink.WheelPoints);
    }

    private void BuildUAV(int id)
    {
        if (id == -1)
        {
            return;
        }
        UAVProperty uav = new UAVProperty();
        _UAVPart = uav;
        _UAV = uav;
        uav.BuildModel(id, new Transform[1] { bodyLink.UAVRoot });

        UAVMove um = bodyLink.UAVRoot.GetComponentInChildren<UAVMove>();
        uavMove = um;
        um.center = bodyLink.transform;
        // The orbit radius is half the configured diameter for the player's current UAV ID. The
        // attack radius also depends on that UAV's level.
        um.radius = Singleton<GetUAVConfig>.Instance.GetUAVCfg(Singleton<PlayerUAVDataManager>.Instance.PlayerUAVID).diameter / 2f;
        um.curRadius = um.radius;
        um.attackRadius = Singleton<GetUAVConfig>.Instance.GetAttackRadius(Singleton<PlayerUAVDataManager>.Instance.PlayerUAVID, Singleton<PlayerUAVDataManager>.Instance.GetLevel(Singleton<PlayerUAVDataManager>.Instance.PlayerUAVID));
        // Example: id 40003 gives 40003 % 40000 - 1 = 2.
        um.bulletIndex = id % 40000 - 1;

    }
    #endregion

    #region 构建汽车对应属性

    /// <summary>
    /// Builds the models, then fills the part properties, then links. LinkComponent must come last
    /// because it hands the finished part properties and skills to CharacterStatus and
    /// CharacterSkill.
    /// </summary>
    public GameObject BuildCar(int BodyId, int WeaponId, int WheelId, bool isPlayer)
    {
        BuildCar(BodyId, WeaponId, WheelId, isPlayer ? 1 : 0);
        if (isPlayer)
        {
            SetCarProperty();
        }
        else
        {
            SetRanDomCarproperty(3);
        }
        LinkComponent();
        return _Body.PartModel[0];
    }



    public void SetCarProperty()
    {
        _Body.SetPartProperty(Singleton<GlobaldataManager>.Instance.PlayerBodyConfig.Rarity, Singleton<GlobaldataManager>.Instance.PlayerBodyConfig.StarNum);
        _Weapon.SetPartProperty(Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig.Rarity, Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig.StarNum);
        _Wheel.SetPartProperty(Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.Rarity, Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.StarNum);
    }

    public void SetRanDomCarproperty(int maxStarNum = 3)
    {
        for (int i = 0; i < _Parts.Count; i++)
        {
            // Rarity comes from the handbook entry for the part ID, and the level for that rarity
            // comes from the AI component config.
            CarPartHandBook hand = Singleton<CarComponentManager>.Instance.GetPartHandBook(_Parts[i].PartID);
            _Parts[i].SetPartProperty(hand.Rarity, Singleton<GetAIComponentConfig>.Instance.GetConfigPartLevel(hand.Rarity));
        }

        // On the first game the body's HP and defence and the weapon's attack are overwritten. If
        // the level check below also matches, its values replace these.
        if (MonoSingleton_OnlyGM<Global>.instance.IsFirstGame)
        {
            // The property is swapped for the CloneProperty result before editing, so the writes
            // land on that returned object rather than on the one SetPartProperty assigned.
            _Body.Property = CarBodyProperty.CloneProperty(_Body.Property);
            _Body.Property.Hp = 50;
            _Body.Property.Defence = 0;
            _Body.Property.DefenceUp = 0;
            _Weapon.Property = WeaponProperty.CloneProperty(_Weapon.Property);
            _Weapon.Property.Attack = 10;
            //第一个ai全是白品质 体积血量均降低 没有防御
        }

        // Levels 0 to 4 each fix body HP (50, 50, 60, 80, 100) and weapon attack (10, 10, 25, 25,
        // 25) with zero defence. Any other level keeps the config values.
        if (Singleton<GlobaldataManager>.Instance.level == 0 || Singleton<GlobaldataManager>.Instance.level == 1)
        {
            _Body.Property = CarBodyProperty.CloneProperty(_Body.Property);
            _Body.Property.Hp = 50;
            _Body.Property.Defence = 0;
            _Body.Property.DefenceUp = 0;
            _Weapon.Property = WeaponProperty.CloneProperty(_Weapon.Property);
            _Weapon.Property.Attack = 10;
            
            return;//第1，2个ai全是白品质 体积血量均降低 没有防御
        }
        else if (Singleton<GlobaldataManager>.Instance.level == 2)
        {
            _Body.Property = CarBodyProperty.CloneProperty(_Body.Property);
            _Body.Property.Hp = 60;
            _Body.Property.Defence = 0;
            _Body.Property.DefenceUp = 0;
            _Weapon.Property = WeaponProperty.CloneProperty(_Weapon.Property);
            _Weapon.Property.Attack = 25; 
            
            return;//第3个ai全是白品质 体积血量均降低 没有防御
        }
        else if (Singleton<GlobaldataManager>.Instance.level == 3)
        {
            _Body.Property = CarBodyProperty.CloneProperty(_Body.Property);
            _Body.Property.Hp = 80;
            _Body.Property.Defence = 0;
            _Body.Property.DefenceUp = 0;
            _Weapon.Property = WeaponProperty.CloneProperty(_Weapon.Property);
            _Weapon.Property.Attack = 25; 
            
            return;//第4个ai全是白品质 体积血量均降低 没有防御
        }
        else if (Singleton<GlobaldataManager>.Instance.level == 4)
        {
            _Body.Property = CarBodyProperty.CloneProperty(_Body.Property);
            _Body.Property.Hp = 100;
            _Body.Property.Defence = 0;
            _Body.Property.DefenceUp = 0;
            _Weapon.Property = WeaponProperty.CloneProperty(_Weapon.Property);
            _Weapon.Property.Attack = 25; 
             
            return;//第5个ai全是白品质 体积血量均降低 没有防御
        }

    }


    /// <summary>
    /// Needs CharacterStatus and CharacterSkill on the same object. Skills are cleared first so a
    /// rebuild does not keep the previous parts' skills.
    /// </summary>
    public void LinkComponent()
    {

        CharacterStatus chStatus = this.GetComponent<CharacterStatus>();
        CharacterSkill chSkill = this.GetComponent<CharacterSkill>();
        chSkill.Skills.Clear();
        for (int i = 0; i < _Parts.Count; i++)
        {
            // Each part writes its property into the status and may return a skill; null results
            // are skipped.
            _Parts[i].GivenProperty(chStatus);
            _Parts[i].PartSkill = _Parts[i].GivenSkill();
            if (_Parts[i].PartSkill != null) chSkill.Skills.Add(_Parts[i].PartSkill);
        }
        // Equipping and the sword refresh run only after every part has contributed.
        chSkill.EquipSkill();
        chStatus.ReflashSword();
        // Wheel IDs 30005 to 30007 start passive motor or status speed effects. Weapon IDs 20005
        // to 20007 hand their skill methods to Scheduler.Instance.Run with arguments 0 and 1.
        if (WheelPartID == 30007)
        {
            chStatus.ChMotor.SetPassiveSkillBirthSpeedUp();
        }
        if(WheelPartID == 30006)
        {
            chStatus.ChMotor.SetPassiveSkillSpeedUp();
        }

        if (WheelPartID == 30005)
        {
            chStatus.InitSkillSpeedUp();
        }
        if (WeaponPartID == 20006)
        {
            Scheduler.Instance.Run(chStatus.UseBananaSkill, 0f, 1f);
        }
        if (WeaponPartID == 20005)
        {
            Scheduler.Instance.Run(chStatus.UseDiciSkill, 0f, 1f);
        }
        if(WeaponPartID == 20007)
        {
            Scheduler.Instance.Run(chStatus.UseMissileSkill, 0f, 1f);
        }
    }
    #endregion

}
