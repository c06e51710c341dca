/*
 * Loads car profit rows from a bundled JSON asset once and returns the profit at a given array
 * position as a long.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CarProfit
{
    public int id;
    public int level;
    public string profit;
}

public class GetCarProfitCfg : Singleton<GetCarProfitCfg>
{
    bool _hasInit;

    public CarProfit[] _carProfitCfg;

    string _configPath = "Config/CarProfitConfig";

    public void Init()
    {
        if (_hasInit)
            return;
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            CarProfit[] textsData = SerializationUtil.FromJson<CarProfit[]>(completeTextAsset.bytes);
            if (textsData == null || textsData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
            }
            else
            {
                _carProfitCfg = textsData;
            }
        }
        _hasInit = true;
    }

    public long GetProfit(int level)
    {
        Init();
        // Indexed by position rather than by the level field; long.Parse throws on a string that
        // is not a whole number in range.
        return long.Parse(_carProfitCfg[level].profit);
    }
}
