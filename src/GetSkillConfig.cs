/*
 * Loads skill rows from a JSON text resource into a dictionary keyed by skill name that holds five
 * level slots each. GetConfig then turns one slot into the SkillData subtype for that name. Init
 * runs on first use, so callers need no setup. Only the names "God", "Speed", "Banana", "Hammer"
 * and "Boom" produce data, and each type copies only the fields it uses.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 道具技能配置．
/// </summary>
public class GetSkillConfig : Singleton<GetSkillConfig> {
    bool _hasInit = false;
    string _configPath = "Config/SkillConfig";

    /// <summary>
    /// 初始化．
    /// </summary>
    public void Init()
    {
        if (!_hasInit)
        {
            TextAsset asset = Resources.Load<TextAsset>(_configPath);

            if (asset != null)
            {
                SkillConfig[] rows = SerializationUtil.FromJson<SkillConfig[]>(asset.bytes);

                if (rows == null || rows.Length == 0)
                {
                    Debug.LogError("BacktipsData has errors !");
                }
                else
                {

                    // Rows may come in any order; each one goes into its name's array at position
                    // SkillLevel - 1.
                    foreach (SkillConfig item in rows)
                    {
                        if (!_Dics.ContainsKey(item.SkillName))
                        {
                            // Five slots hold levels 1 to 5. A SkillLevel outside that range
                            // throws here, and a later row with the same name and level overwrites
                            // the earlier one.
                            _Dics.Add(item.SkillName, new SkillConfig[5]);
                            _Dics[item.SkillName][item.SkillLevel - 1] = item;
                        }
                        else
                        {
                            _Dics[item.SkillName][item.SkillLevel - 1] = item;
                        }
                    }
                }
            }

            _hasInit = true;
        }
    }

    public SkillData GetConfig(string SkillName, int level)
    {
        Init();
        // Only the top is clamped. Example: level 8 reads the level-5 slot.
        if(level > 5) {
            level = 5;
        }
        // An unknown SkillName throws from the dictionary lookup. A level with no row leaves
        // config null, so the field reads below throw.
        SkillConfig config = _Dics[SkillName][level - 1];
        // Each case sets SkillMode from SkillContinue: true gives Continue, false gives Instant.
        switch(SkillName) {
            case "God":
                GodSkillData godSkill = new GodSkillData() {
                    ColdTime  = config.SkillCold ,
                    ContinueTime = config.SkillTime
                };
                godSkill.SkillMode = config.SkillContinue ? SkillMode.Continue : SkillMode.Instant;
                return godSkill;
            case "Speed":
                SpeedUpSkillData speedSkill = new SpeedUpSkillData() { 
                    ColdTime = config.SkillCold ,
                    SpeedUpRatio = config.SkillSpeed ,
                    ContinueTime= config.SkillTime
                  
                };
                speedSkill.SkillMode = config.SkillContinue ? SkillMode.Continue : SkillMode.Instant;
                return speedSkill;
            case "Banana":
                BananaSkillData bananaSkill = new BananaSkillData() { 
                    ColdTime = config.SkillCold ,
                   BananaNum  = config.BananaNum
                };
                bananaSkill.SkillMode = config.SkillContinue ? SkillMode.Continue : SkillMode.Instant;
                return bananaSkill;
            case "Hammer":
                HammerSkillData HammerSkill = new HammerSkillData() { 
                    DizzyTime = config.DizzyTime ,
                    ColdTime = config.SkillCold
                };
                HammerSkill.SkillMode = config.SkillContinue ? SkillMode.Continue : SkillMode.Instant;
                return HammerSkill;
            case "Boom":
                BoomSkillData boomSkill = new BoomSkillData() { 
                  BoomDamage = config.BoomDamage ,
                  ColdTime = config.SkillCold 
                };
                boomSkill.SkillMode = config.SkillContinue ? SkillMode.Continue : SkillMode.Instant;
                return boomSkill;
        }
         // Reached for names present in the table but not handled by the switch.
         return null;
    }
    /// <summary>
    /// Built when the instance is created, so Init can fill it without a null check.
    /// </summary>
    private Dictionary<string, SkillConfig[]> _Dics = new Dictionary<string, SkillConfig[]>();
}
/// <summary>
/// 道具技能配置定义．
/// </summary>
public class SkillConfig
{
    public string SkillName;
    public int SkillLevel;
    public int BananaNum;
    public bool SkillContinue; //技能类型　true 为永久　　false　为瞬时
    public float BoomDamage;
    public int DizzyTime;
    public float SkillSpeed;
    public int SkillTime;
    public int SkillCold;
}
