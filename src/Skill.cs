/*
 * Base for all skills, holding the skill's data object and an optional effect object. Subclasses
 * decide in CheckCanUse whether the skill can fire, apply it in SkillEffect and undo it in
 * SkillEndEffect. SkillFx stays null until EquipSkill loads it, which is why subclasses check it
 * before use.
 */
using UnityEngine;

public abstract class Skill
{

    #region Public Param

    public SkillData MySkillData;
    public GameObject SkillFx;

    #endregion
    #region Private Param

    #endregion
    #region Protected Param
    protected BuffCutDown _BuffCutDown;
    #endregion
    #region Public Method
    public abstract bool CheckCanUse(CharacterStatus characterStatus);
    public abstract void SkillEffect(CharacterStatus characterStatus, bool showBuffTips = true);

    public abstract void SkillEndEffect(CharacterStatus characterStatus);


    public Skill(SkillData skillData)
    {
        MySkillData = skillData;
    }
    public virtual void EquipSkill(CharacterStatus characterStatus)
    {
        MySkillData.Owner = characterStatus.transform;

        // An effect is loaded from Resources only when SkillFxPath is set. It is spawned at the
        // character and parented to it so it follows, then hidden until the skill fires.
        if (!string.IsNullOrEmpty(MySkillData.SkillFxPath))
        {
            GameObject skillFxPre = Resources.Load<GameObject>(MySkillData.SkillFxPath);
            SkillFx = GameObject.Instantiate(skillFxPre, characterStatus.transform.position, characterStatus.transform.rotation, characterStatus.transform);
            SkillFx.SetActive(false);
        }
    }
    #endregion

    #region Private Method

    #endregion
}
