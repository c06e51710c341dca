/*
 * Loads map rows from a bundled JSON asset once and exposes each row's unlock level, scene name
 * and level name by array position.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DituConfig
{
    public int id;
    public int unlockLevel;
    public string name;
    public string levelName;
}

public class GetDituCfg : Singleton<GetDituCfg>
{
    bool _hasInit;

    public DituConfig[] _dituCfg;

    string _configPath = "Config/DituConfig";

    public void Init()
    {
        if (_hasInit)
            return;
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            DituConfig[] textsData = SerializationUtil.FromJson<DituConfig[]>(completeTextAsset.bytes);
            if (textsData == null || textsData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
                 
            }
            else
            {
                _dituCfg = textsData;
            }
        }
        _hasInit = true;
    }

    public int GetUnlockLevel(int index)
    {
        Init();
        // index is a position in the file's array, not the id field, and is not range-checked.
        return _dituCfg[index].unlockLevel;
    }

    public string GetSceneName(int index)
    {
        Init();
        // The name field is returned as the scene name, while levelName is a separate field read
        // by GetLevelName.
        return _dituCfg[index].name;
    }

    public string GetLevelName(int index)
    {
        Init();
        return _dituCfg[index].levelName;
    }
}
