/*
 * Skill data adding a DizzyTime that starts at 0.
 */
using UnityEngine;

class HammerSkillData: SkillData
{
    public int DizzyTime = 0;
}
