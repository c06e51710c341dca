/*
 * Groups weapon rows from a JSON text resource into seven lists by rarity on first use, converting
 * each row into a WeaponProperty. GetConfig then picks an entry by rarity and one-based star
 * number. Because the position in a list serves as the star index, the rows for each rarity must
 * appear in ascending star order in the file.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 开车可用武器配置．
/// </summary>
public class GetWeaponConfig : Singleton<GetWeaponConfig>
{
    bool _hasInit = false;
    string _configPath = "Config/WeponPropertyConfig";
    /// <summary>
    /// Outer index is rarity; inner index is star number minus one.
    /// </summary>
    private List<List<WeaponProperty>> _Configs = new List<List<WeaponProperty>>();
    /// <summary>
    /// 初始化．
    /// </summary>
    public void Init()
    {
        if (!_hasInit)
        {
            // The buckets are created before the load, so rarities 0 to 6 exist even when the
            // resource is missing; a Rarity outside 0 to 6 throws on indexing.
            for(int i = 0; i < 7;i++) {
                _Configs.Add(new List<WeaponProperty>());
            }
            TextAsset asset = Resources.Load<TextAsset>(_configPath);

            if (asset != null)
            {

                WeponPropertyConfig[] rows = SerializationUtil.FromJson<WeponPropertyConfig[]>(asset.bytes);

                if (rows == null || rows.Length == 0)
                {
                    Debug.LogError("BacktipsData has errors !");
                }
                else
                {

                    foreach (var item in rows)
                    {
                        // Rows are appended in file order, and the StartNum value is not used for
                        // placement. CostCoinBase maps to the constructor's BaseCostCoin.
                        _Configs[item.Rarity].Add(new WeaponProperty(item.Rarity,item.StartNum,item.Attack,item.AttackUp,item.Crit,item.CritUp,item.HasSkill,item.BananaNum ,item.SkillCold ,item.CostChip ,item.CostCoinBase ,item.CostCoin));
                    }
                   
                }
            }

            _hasInit = true;
        }
    }
    public WeaponProperty GetConfig(int Rarity, int StarNum)
    {
        Init();
        // Converts the one-based star number to a list index.
        StarNum--;
        // Stars past the last entry clamp to the highest one. Example: 4 entries and StarNum 9
        // gives index 8, which is greater than 3, so the entry at index 3 is returned.
        if(StarNum > _Configs[Rarity].Count - 1) {
            return _Configs[Rarity][_Configs[Rarity].Count - 1];
        }
        return _Configs[Rarity][StarNum];
    }


}
/// <summary>
/// 武器属性配置定义．
/// </summary>
public class WeponPropertyConfig
{
    public int Rarity;
    public int StartNum;
    public int Attack;
    public float Crit;
    public bool HasSkill;
    public int BananaNum;
    public int SkillCold;
    public int CostChip;
    public int CostCoinBase;
    public int CostCoin;
    public int AttackUp;
    public float CritUp;
}
