/*
 * An invulnerability skill that can always be used. Equipping attaches the Fx/SkillGod effect,
 * hidden, under the character. SkillEffect sets IsInSkillGod, which the projectile and crash
 * handlers check in order to ignore hits; it also shows the effect and, optionally, a countdown.
 * SkillEndEffect undoes each of these and returns the countdown to the pool.
 */
using UnityEngine;

public class GodSkill : Skill
{
    public GodSkill(SkillData skillData) : base(skillData)
	{
        this.MySkillData.SkillIconPath = "SkillIcon/God";
    }

    public override bool CheckCanUse(CharacterStatus characterStatus)
	{
		

        return true;
	}

	public override void EquipSkill(CharacterStatus characterStatus)
    {
        // The path must be set before the base call, because the base only loads an effect when
        // the path is non-empty.
        MySkillData.SkillFxPath = "Fx/SkillGod";
        base.EquipSkill(characterStatus);
    }


    public override void SkillEffect(CharacterStatus characterStatus, bool showBuffTips = true)
	{
        if (showBuffTips) {
          
            _BuffCutDown = characterStatus.ChBuff.ShowOtherBuffCutDown(BuffType.God, (int)MySkillData.ContinueTime, (int)MySkillData.ContinueTime);
        }
        
        characterStatus.IsInSkillGod = true;
        if(SkillFx!=null)
        {
            SkillFx.SetActive(true);
        }
        
       
	}


	public override void SkillEndEffect(CharacterStatus characterStatus)
	{
        characterStatus.IsInSkillGod = false;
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
