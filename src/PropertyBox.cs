/*
 * Shows the car's combined stats each time the box is enabled. It reads the body, weapon and wheel
 * properties from Builder and works each out as base plus per-level step times that part's level.
 * _SetAddition then rewrites the attack, HP or defence text with a bonus suffix when certain part
 * IDs are fitted.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PropertyBox : PopupManager
{
    public CharacterCarBuilder Builder;
    public Text HpText;
    public Text HpUpText;

    public Text DefenceText;
    public Text CritText;
    public Text MoveSpeed;
    public Text Attack;



    public void OnEnable()
    {

        HpText.text = Utility.GetNumString(Builder.GetBodyProperty().Hp + Builder.GetBodyProperty().HpUp * Builder.BodyLev);
        CritText.text = ((Builder.GetWeaponProperty().Crit + Builder.GetWeaponProperty().CritUp * Builder.WeaponLev) * 100).ToString() + "%";
        MoveSpeed.text = ((Builder.GetWheelProperty().SpeedUpRatio + Builder.GetWheelProperty().SpeedUpRatioUp * Builder.WheelLev) * 100).ToString() + "%";
        Attack.text = Utility.GetNumString(Builder.GetWeaponProperty().Attack + Builder.GetWeaponProperty().AttackUp * Builder.WeaponLev);
        HpUpText.text = (Builder.GetWheelProperty().HpResumeNum + Builder.GetWheelProperty().HpResumeNumUp * Builder.WheelLev).ToString() + "/S";
        // The int cast applies only to the base Defence, before DefenceUp × BodyLev is added.
        DefenceText.text = ((int)Builder.GetBodyProperty().Defence + Builder.GetBodyProperty().DefenceUp * Builder.BodyLev).ToString();
        _SetAddition();
    }
    /// <summary>
    /// Each check adds the skill bonus for one part ID, found at a zero-based skill-level index.
    /// For example, attack 200 with Addition 0.1 is shown as 200 with +20 after it. The two body
    /// checks test different IDs, so at most one of them applies.
    /// </summary>
    void _SetAddition()
    {
        if(Builder.WeaponPartID == 20004)
        {
            float Addition = GetAllSkillCfg.Instance.GetAddition(20004, Singleton<CarComponentManager>.Instance.CheckSkillLevel(Builder.WeaponLev) - 1);
            int RealAtk = (Builder.GetWeaponProperty().Attack + Builder.GetWeaponProperty().AttackUp * Builder.WeaponLev);
            Attack.text = Utility.GetNumString(RealAtk) + "<color=#45ff3cff>+" + Utility.GetNumString((int)(RealAtk * Addition)) + "</color>";
        }
        if(Builder.BodyPartID == 10005)
        {
            float Addition = GetAllSkillCfg.Instance.GetAddition(10005, Singleton<CarComponentManager>.Instance.CheckSkillLevel(Builder.BodyLev) - 1);
            int RealHp = (Builder.GetBodyProperty().Hp + Builder.GetBodyProperty().HpUp * Builder.BodyLev);
            HpText.text = Utility.GetNumString(RealHp) + "<color=#45ff3cff>+" + Utility.GetNumString((int)(RealHp * Addition)) + "</color>";
        }
        if (Builder.BodyPartID == 10004)
        {
            float Addition = GetAllSkillCfg.Instance.GetAddition(10004, Singleton<CarComponentManager>.Instance.CheckSkillLevel(Builder.BodyLev) - 1);
            int RealDefence = (int)(Builder.GetBodyProperty().Defence + Builder.GetBodyProperty().DefenceUp * Builder.BodyLev);
            DefenceText.text = Utility.GetNumString(RealDefence) + "<color=#45ff3cff>+" + Utility.GetNumString((int)(RealDefence * Addition)) + "</color>";
        }
    }
}
