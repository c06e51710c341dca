/*
 * Loads the title table from a JSON text resource on first use and returns one field of one row,
 * chosen by zero-based array index. Every getter calls Init first, so callers need no setup step.
 * If the resource is missing or parses to nothing, the error is logged and _rankCfg is left as it
 * was.
 */
using System;
using UnityEngine;
/// <summary>
/// 称号配置．
/// </summary>
public class GetRankCfg : Singleton<GetRankCfg> {
    bool _hasInit = false;
    string _configPath = "Config/RankConfig";
  
    public RankConfig[] _rankCfg;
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

                RankConfig[] rows = SerializationUtil.FromJson<RankConfig[]>(asset.bytes);

                if (rows == null || rows.Length == 0)
                {
                    Debug.LogError("BacktipsData has errors !");
                }
                else
                {
                    _rankCfg = rows;
                }
            }

            // Set even when loading fails, so a bad resource is logged once and never reloaded on
            // later calls.
            _hasInit = true;
        }
    }
    public int GetUnlockStarNum(int index) {
        Init();
        // An index equal to or past the row count is logged and -1 is returned instead of a star
        // count.
        if (index >= _rankCfg.Length)
        {
            Debug.LogError("Index Out of Range!");
            return -1;
        }
        return _rankCfg[index].unlockStarNum;
    }
    public string GetRank(int index)
    {
             Init();
        return _rankCfg[index].rank;
    }

    public int GetPrize(int index)
    {
             Init();
        return _rankCfg[index].getPrize;
    }
    
}
/// <summary>
/// 称号配置定义．
/// </summary>
public class RankConfig
{
    public int id;
    public int unlockStarNum;
    public string rank;
    public int getPrize;


}
