/*
 * Skill data for GodSkill, with no fields beyond the shared ones.
 */
using UnityEngine;

public class GodSkillData : SkillData
{
   
}
