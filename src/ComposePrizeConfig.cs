/*
 * Loads compose prize rows from a bundled JSON asset once and returns the prize for a level as a
 * long.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ComposeCarPrize
{
    public int id;
    public int level;
    public string prize;
}

public class GetComposeCarPrizeCfg : Singleton<GetComposeCarPrizeCfg>
{
    bool _hasInit;

    public ComposeCarPrize[] _composeCarPrizeCfg;

    string _configPath = "Config/ComposeCarPrizeConfig";

    public void Init()
    {
        if (_hasInit)
            return;
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            ComposeCarPrize[] textsData = SerializationUtil.FromJson<ComposeCarPrize[]>(completeTextAsset.bytes);
            if (textsData == null || textsData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
                 
            }
            else
            {
                _composeCarPrizeCfg = textsData;
            }
        }
        _hasInit = true;
    }

    public long GetPrize(int level)
    {
        Init();
        // Unlike the price and profit tables, this searches by the level field, so file order does
        // not matter; the first matching row wins.
        for (int i = 0; i < _composeCarPrizeCfg.Length; i++)
        {
            if (_composeCarPrizeCfg[i].level == level)
                return long.Parse(_composeCarPrizeCfg[i].prize);
        }
        // When no row has the level, an error is logged and the prize is 0.
        Debug.LogError("Level out of range!");
        return 0;
    }
}
