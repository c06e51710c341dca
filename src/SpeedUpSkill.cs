/*
 * A speed boost that can always be used. SkillEffect sets IsInSkillSpeed, raises the motor speed
 * by the data's SpeedUpRatio, and shows the Fx/SkillSpeed effect and, optionally, a countdown.
 * SkillEndEffect subtracts the same ratio only while the flag is still set. So calling it twice,
 * or without an active boost, does not undo the boost twice.
 */
using UnityEngine;

public class SpeedUpSkill : Skill
{
    public SpeedUpSkill(SkillData skillData) : base(skillData)
    {
        this.MySkillData.SkillIconPath = "SkillIcon/Speed";
    }

    public override bool CheckCanUse(CharacterStatus characterStatus)
    {
        return true;
    }

    public override void EquipSkill(CharacterStatus characterStatus)
    {
        MySkillData.SkillFxPath = "Fx/SkillSpeed";
        base.EquipSkill(characterStatus);
    }


    public override void SkillEffect(CharacterStatus characterStatus, bool showBuffTips = true)
    {
        if (showBuffTips)
        {
            _BuffCutDown= characterStatus.ChBuff.ShowOtherBuffCutDown(BuffType.SpeedUp, (int)MySkillData.ContinueTime, (int)MySkillData.ContinueTime);
        }
        
        characterStatus.IsInSkillSpeed = true;
       
        // The data must be a SpeedUpSkillData, or this cast throws.
        characterStatus.ChMotor.SpeedUp(((SpeedUpSkillData)MySkillData).SpeedUpRatio);
        if (SkillFx != null)
        {
            SkillFx.SetActive(true);
        }

    }

    public override void SkillEndEffect(CharacterStatus characterStatus)
    {
        if (characterStatus.IsInSkillSpeed)
        {
            characterStatus.IsInSkillSpeed = false;
          
            characterStatus.ChMotor.SpeedUp(-((SpeedUpSkillData)MySkillData).SpeedUpRatio);
        }

        if (_BuffCutDown != null)
        {
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(_BuffCutDown.gameObject);
            _BuffCutDown = null;
        }
       
        if (SkillFx != null)
        {
            SkillFx.SetActive(false);
        }

    }
}
