/*
 * Holds the skills that LinkComponent collects and runs them against the character's
 * CharacterStatus. UseSkillAtIndex checks usability, restarts the cooldown, applies the effect and
 * starts coroutines that count duration and cooldown down in one-second steps.
 */
using System.Collections;
using UnityEngine;


public class CharacterSkill : MonoBehaviour
{
    public System.Collections.Generic.List<Skill> Skills = new System.Collections.Generic.List<Skill>();
    private CharacterStatus chStatus;

    /// <summary>
    /// A single cached wait object is reused by both countdown coroutines.
    /// </summary>
    private WaitForSeconds OneSeconds = new WaitForSeconds(1);

    void Awake()
    {
        chStatus = this.GetComponent<CharacterStatus>();
    }

    public void EquipSkill() //初始化技能
    {
        for (int i = 0; i < Skills.Count; i++)
        {
            Skills[i].EquipSkill(chStatus);
        }
    }

    public void CleanSkillBuff()
    {
        for (int i = 0; i < Skills.Count; i++)
        {
            Skills[i].SkillEndEffect(chStatus);
        }
    }


    /// <summary> 使用技能 </summary>
    /// <param name="Index"></param>
    public bool UseSkillAtIndex(int Index, bool showSkillBuffTips = true)
    {
        // Index must be within Skills, or the list indexer throws.
        Skill currentSkill = Skills[Index];
        SkillData data = currentSkill.MySkillData;
        if (!currentSkill.CheckCanUse(chStatus))
        {
            return false;
        }
        // The cooldown is reset before the effect runs; SkillCutDown then counts it down.
        data.ReMainTime = data.ColdTime;  //执行技能时更新cd 

        currentSkill.SkillEffect(chStatus, showSkillBuffTips);




        if (data.SkillMode == SkillMode.InSelfHaveTime)
        {
            StartCoroutine(EffectCutDown(currentSkill, data));
        }
        StartCoroutine(SkillCutDown(data));
        return true;
    }
    /// <summary> //测试用随机使用技能 </summary>
    public void StartUseRandomSkill()
    {
        InvokeRepeating("UseRandomSkill", 3, 5);
    }
    /// <summary> 测试用 随机使用技能 </summary>
    public void StopUseRandomSkill()
    {
        CancelInvoke("UseRandomSkill");
        for (int i = 0; i < Skills.Count; i++)
        {
            Skills[i].MySkillData.ReMainTime = 0;
        }
    }
    public void UseRandomSkill()
    {
        if (Skills.Count == 0)
        {
            return;
        }
        // Picks a random skill and skips it, without retrying, while its cooldown is above zero.
        int Index = Random.Range(0, Skills.Count);
        if (Skills[Index].MySkillData.ReMainTime > 0)
        {
            return;
        }
        UseSkillAtIndex(Index, false);
    }
    public IEnumerator EffectCutDown(Skill skill, SkillData skillData)
    {
        float continueTime = skillData.ContinueTime;
        // Counts whole seconds: a ContinueTime of 2.5 waits three seconds before SkillEndEffect.
        while (continueTime > 0)
        {
            yield return OneSeconds;
            continueTime--;
        }
        skill.SkillEndEffect(chStatus);
    }

    public IEnumerator SkillCutDown(SkillData skillData)
    {
        while (skillData.ReMainTime > 0)
        {
            yield return OneSeconds;
            skillData.ReMainTime--;
        }
    }

    /// <summary>
    /// Disabling stops the random use and zeroes every remaining cooldown.
    /// </summary>
    public void OnDisable()
    {
        StopUseRandomSkill();
    }
}
