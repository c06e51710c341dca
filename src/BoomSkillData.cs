/*
 * Skill data that adds a single BoomDamage value to the shared fields.
 */
using UnityEngine;

class BoomSkillData: SkillData
{
    public float BoomDamage;
}
