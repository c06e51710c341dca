/*
 * Skill data whose BananaNum becomes the banana's out-of-control time on a hit.
 */
using UnityEngine;

class BananaSkillData: SkillData
{
    public int BananaNum;
}
