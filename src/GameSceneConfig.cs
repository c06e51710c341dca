/*
 * Loads game scene rows from a bundled JSON asset once and returns a row's unlock star count,
 * player count or scene name by array position.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class GameSceneConfig
{
    public int id;
    public int level;
    public int unlockStarNum;
    public int playerNum;
    public string sceneName;
}

public class GetGameSceneCfg : Singleton<GetGameSceneCfg>
{
    bool _hasInit;

    public GameSceneConfig[] _gameSceneCfg;

    string _configPath = "Config/GameSceneConfig";

    public void Init()
    {
        if (_hasInit)
            return;
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            GameSceneConfig[] textsData = SerializationUtil.FromJson<GameSceneConfig[]>(completeTextAsset.bytes);
            if (textsData == null || textsData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
                 
            }
            else
            {
                _gameSceneCfg = textsData;
            }
        }
        _hasInit = true;
    }

    public int GetUnlockStarNum(int index)
    {
        Init();
        // Only this getter checks the upper bound, returning -1 with an error log for an index
        // past the end; negative indices still throw.
        if (index >= _gameSceneCfg.Length)
        {
            Debug.LogError("Index Out of Range!");
            return -1;
        }
        return _gameSceneCfg[index].unlockStarNum;
    }
    

    public int GetPlayerNum(int index)
    {
        Init();
        // There is no bounds check here or in GetSceneName, and index is a position, not the id or
        // level field.
        return _gameSceneCfg[index].playerNum;
    }

    public string GetSceneName(int index)
    {
        Init();
        return _gameSceneCfg[index].sceneName;
    }
}
