/*
 * Wheel part of a car. After SetPartProperty loads a CarWheelProperty, GivenProperty raises the
 * character's move speed by a star-scaled ratio of DefaultSpeed and sets hp regeneration, and
 * GivenSkill may return a SpeedUpSkill.
 */
using UnityEngine;

public class Wheel : CarComponent
{
    public CarWheelProperty Property;

    public override int GetSword()
    {
        return Property.ParSword(PartStar); 
    }

    public override void GivenProperty(CharacterStatus chStatus)
    {
        var speedUp = Property.SpeedUpRatio + Property.SpeedUpRatioUp * PartStar;
        // The ratio is capped at 0.5; for example, 0.3 + 0.02 × 15 = 0.6 becomes 0.5, so one call
        // adds at most half of DefaultSpeed.
        speedUp = speedUp > 0.5f ? 0.5f : speedUp;
        chStatus.ChMotor.moveSpeed += speedUp * chStatus.ChMotor.DefaultSpeed;
        // DefaultSpeed takes the boosted speed, so a repeated call compounds from the new base.
        chStatus.ChMotor.DefaultSpeed = chStatus.ChMotor.moveSpeed;
        chStatus.HpResumNum = Property.HpResumeNum + Property.HpResumeNumUp * PartStar;
    }

    public override void BuildModel(int id, Transform[] ParentRoot)
    {
        base.BuildModel("Wheel", id, ParentRoot);
    }

    public override Skill GivenSkill()
    {
        if (!Property.HasSkill)
            return null;

        return new SpeedUpSkill(GetSkillConfig.Instance.GetConfig("Speed", CarComponentManager.Instance.CheckSkillLevel(PartStar)) as SpeedUpSkillData);
    }

    public override void SetPartProperty(int Rarity, int StarNum)
    {
        this.Rarity = Rarity;
        PartStar = StarNum;
        Property = GetCarWhellConfig.Instance.GetConfig(Rarity, StarNum);
    }
}
