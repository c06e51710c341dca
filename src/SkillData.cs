/*
 * Shared skill settings: cooldown and duration default to 5, plus icon and effect paths and the
 * Owner that EquipSkill sets.
 */
using UnityEngine;
public abstract class SkillData
{
    public int ColdTime = 5;
    public float ContinueTime = 5;
    public int ReMainTime;
    public string StringSkillIconPath = "";
    public string SkillFxPath = "";
    public string SkillIconPath = "";
    public GameMode SkillFx;
    public SkillMode SkillMode;
    public Transform Owner;
}
