/*
 * Weapon part of a car. SetPartProperty loads a WeaponProperty by rarity and stars. GivenProperty
 * then sets attack and crit, GivenSkill may return a BananaSkill, and BuildModel spawns a single
 * model that moves to the second mount when its WeaponState has Back set.
 */
using UnityEngine;

public class Weapon : CarComponent
{
    public WeaponProperty Property;

    public override int GetSword()
    {
        return Property.ParSword(PartStar);
    }

    public override void GivenProperty(CharacterStatus chStatus)
    {
        chStatus.Attack = Property.Attack + Property.AttackUp * PartStar;
        // Crit is added to, whereas Attack is overwritten, so crit already on the status
        // accumulates.
        chStatus.Crit += Property.Crit + Property.CritUp * PartStar;
        chStatus.DefaultAttack = chStatus.Attack;
        if (PartID == 20004)
        {
            // Skill level 1–5 maps to index 0–4; an Attack of 80 with an addition of 0.25 gains
            // 20, truncated to an int.
            float AttackAddition = GetAllSkillCfg.Instance.GetAddition(20004, GetSkillLevel(PartStar) - 1);
            int AttackEx = (int)(chStatus.Attack * AttackAddition);
            chStatus.Attack += AttackEx;
            // DefaultAttack is updated so that it includes the bonus.
            chStatus.DefaultAttack = chStatus.Attack;
        }
    }

    public override Skill GivenSkill()
    {
        if (!Property.HasSkill)
            return null;

        return new BananaSkill(GetSkillConfig.Instance.GetConfig("Banana", CarComponentManager.Instance.CheckSkillLevel(PartStar)) as BananaSkillData);
    }

    public override void BuildModel(int id, Transform[] ParentRoot)
    {
        PartID = id;
        PartModel = new GameObject[1];
        PartModel[0] = GameObject.Instantiate(CarComponentManager.Instance.GetPartModelRes(PartID), ParentRoot[0].position, ParentRoot[0].rotation, ParentRoot[0]);
        // A Back model needs ParentRoot[1]; assigning parent keeps the world rotation from the
        // first mount, and only the local position is zeroed.
        if (PartModel[0].GetComponent<WeaponState>().Back)
        {
            PartModel[0].transform.parent = ParentRoot[1];
            PartModel[0].transform.localPosition = Vector3.zero;
        }
    }

    public override void SetPartProperty(int Rarity, int StarNum)
    {
        this.Rarity = Rarity;
        PartStar = StarNum;
        Property = GetWeaponConfig.Instance.GetConfig(Rarity, StarNum);
    }
}
