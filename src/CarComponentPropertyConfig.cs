/*
 * Routes a part lookup by type to the body, weapon or wheel table, and loads the body table. Body
 * rows come from a bundled JSON asset and are grouped into seven lists by Rarity; each list keeps
 * file order and is read by star number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public static class GetPropertyConfig
{
    public static PartProperty GetConfig(int parttype ,int rarity , int level)
    {
        // Type 0 is body and 1 is weapon; any other value falls through to the wheel table.
        if (parttype == 0) return GetCarBodyConfig.Instance.GetConfig(rarity, level);
        if (parttype == 1) return GetWeaponConfig.Instance.GetConfig(rarity, level);
        return GetCarWhellConfig.Instance.GetConfig(rarity, level);
    }
}

public class GetCarBodyConfig : Singleton<GetCarBodyConfig>
{
    bool _hasInit;
    public void Init()
    {
        if (_hasInit)
            return;


        for (int i = 0; i < 7; i++)
        {
            _Configs.Add(new List<CarBodyProperty>());
        }
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            CarBodyPropertyConfig[] AllData = SerializationUtil.FromJson<CarBodyPropertyConfig[]>(completeTextAsset.bytes);
            
            if (AllData == null || AllData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
                
            }
            else
            {
                for (int i = 0; i < AllData.Length; i++)
                {
                    var data = AllData[i];
                    // Rarity must be 0 to 6; a row's position in its list follows file order, not
                    // its StartNum.
                    _Configs[data.Rarity].Add(new CarBodyProperty(data.Rarity, data.StartNum , data.Hp ,data.HpUp, data.Defence, data.DefenceUp , data.HasSkill, data.SkillTime, data.SkillCold, data.CostChip, data.CostCoinBase, data.CostCoin));
                }
            }
        }
        _hasInit = true;
    }

    public CarBodyProperty GetConfig(int Rarity, int StarNum)
    {
        Init();
        // StarNum is 1-based and clamped above: with five rows, StarNum 9 becomes index 8 and
        // returns the fifth row. A StarNum below 1 is out of range.
        StarNum--;
        if (StarNum > _Configs[Rarity].Count - 1)
            return _Configs[Rarity][_Configs[Rarity].Count - 1];
        return _Configs[Rarity][StarNum];
    }

    string _configPath = "Config/CarBodyPropertyConfig";

    List<List<CarBodyProperty>> _Configs = new List<List<CarBodyProperty>>();
}
