/*
 * A skill that launches a homing banana at the nearest living collider on layer 18 in front of the
 * caster. CheckCanUse scans for that target and reports whether one exists. SkillEffect spawns a
 * banana through ItemManager at the caster's position, gives it the caster as owner and BananaNum
 * as its effect time, and points it at the cached target. Equipping and ending the skill do
 * nothing.
 */
using UnityEngine;

public class BananaSkill : Skill
{
    public Transform _Target;
    public BananaSkill(SkillData skillData) : base(skillData)
    {
        this.MySkillData.SkillIconPath = "SkillIcon/Banana";
    }

    /// <summary>
    /// Picks a target and caches it in _Target for SkillEffect, so this must run first.
    /// </summary>
    public override bool CheckCanUse(CharacterStatus characterStatus)
    {
        // The mask 1 << 18 means only colliders on physics layer 18 within 20 units are returned.
        Collider[] cols = Physics.OverlapSphere(characterStatus.transform.position, 20f, 1 << 18);
        Transform Target = null;
        
        for(int i = 0; i < cols.Length; i++)
        {
            // A candidate must not be the caster and must lie within 50 degrees of its facing,
            // which makes a 100-degree cone ahead.
            if(cols[i].transform!= characterStatus.transform&&
                Vector3.Angle(characterStatus.transform.forward,
                (cols[i].transform.position-characterStatus.transform.position))<=50)
            {
               
                if (!cols[i].GetComponent<CharacterStatus>().IsDie )
                {
                    if (Target == null)
                    {
                        Target = cols[i].transform;
                       
                    }
                    else
                    {
                        // Squared distances order the same way as real ones, so no square root is
                        // needed.
                        if(Vector3.SqrMagnitude(cols[i].transform.position- characterStatus.transform.position)< 
                                                        Vector3.SqrMagnitude(Target.position - characterStatus.transform.position))
                        {
                            Target = cols[i].transform;



                        }
                    }
                }
            }
        }
        _Target = Target;
        return Target != null;
    }

    public override void EquipSkill(CharacterStatus characterStatus)
    {
    }

    public override void SkillEffect(CharacterStatus characterStatus, bool showBuffTips = true)
    {
       
        var skilldata = (MySkillData as BananaSkillData);
        // The data's BananaNum, not ContinueTime, becomes the out-of-control time set on the
        // banana.
        float ContinueTime = skilldata.BananaNum;
        // The second argument is true when the caster is tagged EnemyBody.
        GameObject banana = MonoSingleton_OnlyGM<ItemManager>.instance.CreateBanana(characterStatus.transform.position, characterStatus.CompareTag("EnemyBody"));
        Banana bananaCmp = banana.GetComponent<Banana>();
        bananaCmp.EffectTime = ContinueTime;
        bananaCmp.Owner = characterStatus;
        bananaCmp.SetTarget(_Target);

    }

    public override void SkillEndEffect(CharacterStatus characterStatus)
    {


    }
}
