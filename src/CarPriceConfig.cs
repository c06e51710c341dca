/*
 * Loads car price rows from a bundled JSON asset once and reads them by array position.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CarPriceConfig
{
    public int id;
    public int level;
    public string price;
    public float exponential;
}

public class GetCarPriceCfg : Singleton<GetCarPriceCfg>
{
    bool _hasInit;

    /// <summary>
    /// Rows are kept as parsed, in file order.
    /// </summary>
    public CarPriceConfig[] _carPriceCfg;

    string _configPath = "Config/CarPriceConfig";

    public void Init()
    {
        if (_hasInit)
            return;
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            CarPriceConfig[] textsData = SerializationUtil.FromJson<CarPriceConfig[]>(completeTextAsset.bytes);
            if (textsData == null || textsData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
            }
            else
            {
                _carPriceCfg = textsData;
            }
        }
        _hasInit = true;
    }

    public long GetPrice(int level)
    {
        Init();
        long price;
        // level is an array index, not a match on the level field; a price string that is not a
        // valid long yields 0.
        long.TryParse(_carPriceCfg[level].price, out price);
        return price;
    }
    public float GetExponential(int level)
    {
        Init();
        // Same position-based lookup as GetPrice.
        return _carPriceCfg[level].exponential;
    }
}
