/*
 * Car part for a UAV. SetPartProperty loads a UAVConfig only when the rarity is a key in
 * PlayerUAVDataManager's UAVLevelDic, and it takes the level from that entry. GivenProperty passes
 * the UAV's part ID and level to the character, and GetSword delegates to the config.
 */
using UnityEngine;

public class UAVProperty : CarComponent
{
    public UAVConfig Property;

    public override int GetSword()
    {
        return Property.GetSword();
    }

    public override void GivenProperty(CharacterStatus chStatus)
    {
        chStatus.uavID = Property.partId;
        chStatus.uavLevel = Property.level;
    }

    public override void BuildModel(int id, Transform[] ParentRoot)
    {
        // Loads prefab CarComponent/UAV/<id> from Resources, parents it to the first root with
        // zeroed local position and rotation, and scales it to four.
        GameObject uAVModel = GameObject.Instantiate(Resources.Load<GameObject>("CarComponent/UAV/" + id));
        uAVModel.transform.SetParent(ParentRoot[0]);
        uAVModel.transform.localPosition = Vector3.zero;
        uAVModel.transform.localEulerAngles = Vector3.zero;
        uAVModel.transform.localScale = Vector3.one * 4;
    }

    public override Skill GivenSkill()
    {
        return new GodSkill(GetSkillConfig.Instance.GetConfig("God", CarComponentManager.Instance.CheckSkillLevel(PartStar)) as GodSkillData);
    }

    public override void SetPartProperty(int Rarity, int StarNum = 0)
    {
        foreach(var RarityInUAV in PlayerUAVDataManager.Instance.UAVLevelDic)
        {
            // If the rarity is not a key, Property keeps its previous value.
            if(RarityInUAV.Key == Rarity)
            {
                Property = GetUAVConfig.Instance.GetUAVCfg(Rarity);
                Property.level = RarityInUAV.Value;
            }
        }
    }
}
