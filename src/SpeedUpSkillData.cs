/*
 * Skill data carrying the amount SpeedUpSkill adds to motor speed and later removes.
 */
using UnityEngine;

public class SpeedUpSkillData : SkillData
{
    public float SpeedUpRatio;
}
