/*
 * Abstract base for the car parts shown here: body, weapon, wheel and UAV. Each subclass loads its
 * stats for a rarity and star count, writes them into a CharacterStatus, spawns its model under
 * mount transforms and may return a skill.
 */
using UnityEngine;

public abstract class CarComponent
{
    public int PartID;
    public Skill PartSkill;
    public int Rarity;
    public int PartStar;
    public GameObject[] PartModel;   //承载组件的模型

    public abstract int GetSword();
    public abstract void BuildModel(int id, Transform[] ParentRoot);
    public abstract void SetPartProperty(int Rarity, int StarNum);
    public abstract void GivenProperty(CharacterStatus chStatus);
    public abstract Skill GivenSkill();

    public virtual void BuildModel(string type, int partid, Transform[] ParentRoot)
    {
        PartID = partid;
        PartModel = new GameObject[ParentRoot.Length];
        for (int i = 0; i < ParentRoot.Length; i++)
        {
            // One copy of the model is spawned per root, at that root's position and rotation and
            // parented to it.
            PartModel[i] = GameObject.Instantiate(CarComponentManager.Instance.GetPartModelRes(partid), ParentRoot[i].position, ParentRoot[i].rotation, ParentRoot[i]);
        }
    }

    /// <summary>
    /// Every 20 stars adds a skill level, up to 5; for example, 45 stars gives 45/20 = 2, plus 1,
    /// which is 3, and 100 or more stars give 5.
    /// </summary>
    public int GetSkillLevel(int partStarNum)
    {
        int starLevel = partStarNum / 20;
        starLevel = starLevel > 4 ? 4 : starLevel;    //技能最大等级
        starLevel += 1;

        return starLevel;
    }
}
