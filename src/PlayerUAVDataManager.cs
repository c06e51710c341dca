using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's UAVs (drones): which one is in use and the level of each, kept in PlayerPrefs.
/// UAVs are named by their part ID (40001...) as in UAVConfig.
/// </summary>
public class PlayerUAVDataManager : Singleton<PlayerUAVDataManager>
{
    /// <summary>
    /// The UAV in use; the first one of the UAV table until another is chosen.
    /// </summary>
    public int PlayerUAVID
    {
        get
        {
            if (!PlayerPrefs.HasKey("PlayerUAVID"))
            {
                Singleton<GetUAVConfig>.Instance.Init();
                PlayerPrefs.SetInt("PlayerUAVID", Singleton<GetUAVConfig>.Instance._uavCfg[0].partId);
            }
            return PlayerPrefs.GetInt("PlayerUAVID");
        }
        set
        {
            PlayerPrefs.SetInt("PlayerUAVID", value);
        }
    }

    /// <summary>
    /// The UAV's level; its table level until it has been raised.
    /// </summary>
    public int GetLevel(int uavId)
    {
        string key = "UAVLevel_" + uavId;
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, Singleton<GetUAVConfig>.Instance.GetUAVCfg(uavId).level);
        }
        return PlayerPrefs.GetInt(key);
    }

    /// <summary>
    /// The UAVs unlocked at the player's rank level (unlockLevel), by part ID, with their levels.
    /// </summary>
    public Dictionary<int, int> UAVLevelDic
    {
        get
        {
            Singleton<GetUAVConfig>.Instance.Init();
            Dictionary<int, int> levels = new Dictionary<int, int>();
            foreach (UAVConfig uav in Singleton<GetUAVConfig>.Instance._uavCfg)
            {
                if (uav.unlockLevel <= Singleton<GlobaldataManager>.Instance.level)
                {
                    levels[uav.partId] = GetLevel(uav.partId);
                }
            }
            return levels;
        }
    }
}
