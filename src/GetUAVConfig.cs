/*
 * Loads drone rows from a JSON text resource once, on first use, and finds a row by its part id.
 * Each stat getter computes a base value plus a per-level increment times level. Integer stats use
 * int arithmetic, while fractional stats and increments are stored as text and parsed with the
 * invariant culture. Every getter goes through GetUAVCfg, which calls Init, so callers need no
 * setup step.
 */
using System.Globalization;
using UnityEngine;
/// <summary>
/// 无人机配置．
/// </summary>
public class GetUAVConfig : Singleton<GetUAVConfig> {
    bool _hasInit = false;
    string _configPath = "Config/UAVConfig";
  
    public UAVConfig[] _uavCfg;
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

                UAVConfig[] rows = SerializationUtil.FromJson<UAVConfig[]>(asset.bytes);

                if (rows == null || rows.Length == 0)
                {
                    Debug.LogError("BacktipsData has errors !");
                }
                else
                {
                    _uavCfg = rows;
                }
            }

            _hasInit = true;
        }
    }

    /// <summary>
    /// 根据配件ID获取无人机配置
    /// </summary>
    public UAVConfig GetUAVCfg(int id) {
        Init();
        // Linear scan on partId, not id; if several rows share a partId, the first one in file
        // order wins.
        for (int i = 0; i < _uavCfg.Length; i++) {
            if(_uavCfg[i].partId == id) {
                return _uavCfg[i];
            }
        }
        // An unmatched id is logged and null is returned.
        Debug.LogError("Config Don't has This ID!");
        return null;
    }
    public int GetCostCoin(int id,int level) {
        UAVConfig newUav = GetUAVCfg(id);
        // Example: initCostCoin 100, deltaCostCoin 20, level 3 gives 100 + 60 = 160.
        return newUav.initCostCoin + newUav.deltaCostCoin * level;
    }

    public int GetAttack(int id, int level) {
        UAVConfig newUav = GetUAVCfg(id);
        return newUav.initAttack + newUav.deltaAttack * level;
    }

    public float GetCrits(int id, int level) {
        UAVConfig newUav = GetUAVCfg(id);
        // Fractional stats are stored as strings with a decimal point, parsed the same under any
        // culture. Example: "0.05" + "0.01" * 2 gives 0.07.
        return (float)(double.Parse(newUav.initCrits, CultureInfo.InvariantCulture) + double.Parse(newUav.deltaCrits, CultureInfo.InvariantCulture) * level);
    }
    public float GetSpeed(int id, int level) {
        UAVConfig newUav = GetUAVCfg(id);
        return (float)(double.Parse(newUav.initSpeed, CultureInfo.InvariantCulture) + double.Parse(newUav.deltaSpeed, CultureInfo.InvariantCulture) * level);
    }
    public float GetDuration(int id, int level) {
        UAVConfig newUav = GetUAVCfg(id);
        // The base is a whole number and only the increment is text. Example: initDuration 5,
        // deltaDuration "0.5", level 4 gives 7.
        return (float)(newUav.initDuration + double.Parse(newUav.deltaDuration, CultureInfo.InvariantCulture) * level);
    }
    public float GetCDTime(int id, int level) {
        UAVConfig newUav = GetUAVCfg(id);
        // Same scheme as duration: an integer base plus a parsed increment times level.
        return (float)(newUav.initCD + double.Parse(newUav.deltaCD, CultureInfo.InvariantCulture) * level);
    }
    public float GetAttackRadius(int id, int level) {
        UAVConfig newUav = GetUAVCfg(id);
        // Same scheme: an integer radius plus a parsed increment times level.
        return (float)(newUav.initRadius + double.Parse(newUav.deltaRadius, CultureInfo.InvariantCulture) * level);
    }
}
/// <summary>
/// 无人机配置定义．
/// </summary>
public class UAVConfig
{
    public int id;
    public string name;
    public int partId;
    public int diameter;
    public int level;
    public int unlockLevel;
    public string initSpeed;
    public string deltaSpeed;
    /// <summary>
    /// Duration, cooldown and radius keep whole-number bases; only their per-level increments are
    /// text.
    /// </summary>
    public int initDuration;
    public string deltaDuration;
    public int initCD;
    public string deltaCD;
    public int initAttack;
    public int deltaAttack;
    public string initCrits;
    public string deltaCrits;
    public int initRadius;
    public string deltaRadius;
    public int initCostCoin;
    public int deltaCostCoin;


    /// <summary>
    /// Returns 0 whatever the row's values are.
    /// </summary>
    public int GetSword() {
        return 0;
    }
}
