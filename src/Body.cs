/*
 * Body part of a car, which supplies hit points and defence and may supply a god skill.
 * SetPartProperty loads a CarBodyProperty by rarity and star count, and it must run first, because
 * GetSword, GivenProperty and GivenSkill all read Property.
 */
using UnityEngine;

public class Body : CarComponent
{
    public CarBodyProperty Property;

    public override int GetSword()
    {
        return Property.ParSword(PartStar);
    }

    public override void GivenProperty(CharacterStatus chStatus)
    {
        // Each stat is its base plus the per-star increment times the star count; for example, Hp
        // 100, HpUp 5 and 10 stars give 150.
        chStatus.Hp = Property.Hp + Property.HpUp * PartStar;
        chStatus.Defence = Property.Defence + Property.DefenceUp * PartStar;

        chStatus.MaxHp = chStatus.Hp;
        chStatus.DefaultMaxHp = chStatus.Hp;
        if (PartID == 10005)
        {
            // Skill level 1–5 becomes an index of 0–4 into the addition table; 150 Hp with an
            // addition of 0.2 adds 30, and the cast truncates any fraction.
            float HpAddition = GetAllSkillCfg.Instance.GetAddition(10005, GetSkillLevel(PartStar) - 1);
            int HpEx = (int)(chStatus.Hp * HpAddition);
            chStatus.Hp += HpEx;
            // MaxHp and DefaultMaxHp are reset so that they include the bonus.
            chStatus.MaxHp = chStatus.Hp;
            chStatus.DefaultMaxHp = chStatus.Hp;
        }

        if (PartID == 10004)
        {
            float DefenceAddition = GetAllSkillCfg.Instance.GetAddition(10004, GetSkillLevel(PartStar) - 1);
            int DefenceEx = (int)(chStatus.Defence * DefenceAddition);
            chStatus.Defence += DefenceEx;
        }
    }

    public override void BuildModel(int id, Transform[] ParentRoot)
    {
        base.BuildModel("Body", id, ParentRoot);
    }

    public override Skill GivenSkill()
    {
        if (!Property.HasSkill)
            return null;

        // The "as" cast yields null if the "God" config is not a GodSkillData.
        return new GodSkill(GetSkillConfig.Instance.GetConfig("God", CarComponentManager.Instance.CheckSkillLevel(PartStar)) as GodSkillData);
    }

    public override void SetPartProperty(int Rarity, int StarNum)
    {
        this.Rarity = Rarity;
        PartStar = StarNum;
        Property = GetCarBodyConfig.Instance.GetConfig(Rarity, StarNum);
    }

}
