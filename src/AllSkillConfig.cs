/*
 * Loads skill definitions from a bundled JSON asset once and derives per-level numbers from them:
 * each value is initNum plus DeltaNum times level. Active skills (IsPassive 0) store two
 * comma-separated values in each of initNum and DeltaNum, and the second is used as the cooldown.
 * Passive skills store one value.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

public class AllSkillConfig
{
    public int ID;
    public string PropName;
    public string SkillName;
    public string skillIconName;
    public int IsPassive;
    public int CD;
    public int Duration;
    public string SkillDescription;
    public string initNum;
    public string DeltaNum;
}

public class GetAllSkillCfg : Singleton<GetAllSkillCfg>
{
    bool _hasInit;

    public AllSkillConfig[] _allSkillCfg;

    string _configPath = "Config/AllSkillConfig";

    public void Init()
    {
        if (_hasInit)
            return;
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            AllSkillConfig[] textsData = SerializationUtil.FromJson<AllSkillConfig[]>(completeTextAsset.bytes);
            if (textsData == null || textsData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
                
            }
            else
            {
                _allSkillCfg = textsData;
            }
        }
        _hasInit = true;
    }

    public AllSkillConfig GetSkillConfig(int id)
    {
        Init();
        // Linear search that returns the first row with the ID; an unknown ID logs an error and
        // returns null.
        for (int i =0;i< _allSkillCfg.Length;i++)
        {
            var item = _allSkillCfg[i];
            if (item.ID == id)
                return item;
        }


        Debug.LogError("Config Don't has This ID!");
        return null;
    }

    public string GetDescription(int id, int level)
    {
        var config = GetSkillConfig(id);
        if(config.IsPassive == 0)
        {
            // Both strings need at least two comma-separated numbers, parsed with the invariant
            // culture so '.' is the decimal separator. Example: initNum "10,5", DeltaNum "2,1" and
            // level 3 give {0}=16 and {1}=8.
            string[] arryDelta = config.DeltaNum.Split(',');
            string[] arryInit = config.initNum.Split(',');
            return string.Format(config.SkillDescription, (double.Parse(arryInit[0], CultureInfo.InvariantCulture) + double.Parse(arryDelta[0], CultureInfo.InvariantCulture) * level) ,
                (double.Parse(arryInit[1], CultureInfo.InvariantCulture) + double.Parse(arryDelta[1], CultureInfo.InvariantCulture) * level));
        }
        else
            return string.Format(config.SkillDescription,
                (double.Parse(config.initNum, CultureInfo.InvariantCulture) + double.Parse(config.DeltaNum, CultureInfo.InvariantCulture) * level));
    }
    //单指As比率的技能
    public float GetAddition(int id, int level)
    {
        var config = GetSkillConfig(id);
        // Integer parse, so both fields must be whole numbers; initNum 5, DeltaNum 2 and level 3
        // give 11 / 100 = 0.11.
        return (int.Parse(config.initNum) + int.Parse(config.DeltaNum) * level) / 100f;
    }

    //返回技能CD
    public int GetSkillCd(int id, int level)
    {
        var config = GetSkillConfig(id);
        if (config.IsPassive == 0)
        {
            string[] arryDelta = config.DeltaNum.Split(',');
            string[] arryInit = config.initNum.Split(',');
            // Uses the second comma-separated entry, the same value that fills {1} in an active
            // skill's description.
            return int.Parse(arryInit[1]) + int.Parse(arryDelta[1]) * level;
        }
        else
            return int.Parse(config.initNum) + int.Parse(config.DeltaNum) * level;
    }
}
