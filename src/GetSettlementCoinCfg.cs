/*
 * Loads the settlement coin table from a JSON text resource once, on first use, and turns the text
 * coin amount of a row into a long. The row is chosen by zero-based array index, and GetCoinNum
 * calls Init itself.
 */
using UnityEngine;
/// <summary>
/// 结算金币配置．
/// </summary>
public class GetSettlementCoinCfg : Singleton<GetSettlementCoinCfg> {
    bool _hasInit = false;
    string _configPath = "Config/SettlementCoinConfig";
  
    public SettlementCoinConfig[] _settlementCoinCfg;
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

                SettlementCoinConfig[] rows = SerializationUtil.FromJson<SettlementCoinConfig[]>(asset.bytes);

                if (rows == null || rows.Length == 0)
                {
                    Debug.LogError("BacktipsData has errors !");
                }
                else
                {
                    _settlementCoinCfg = rows;
                }
            }

            _hasInit = true;
        }
    }

       public long GetCoinNum(int level)
    {
        Init();
        // A level equal to or past the row count is logged and returns 0, the same value a failed
        // parse gives.
        if(level >= _settlementCoinCfg.Length) {
            Debug.LogError("Level out of range!");
            return 0;
        }
        long coinNum;
        // TryParse leaves coinNum at 0 when the text is not a whole number that fits in a long, so
        // bad data gives 0 instead of an exception. Example: "2500000000000" gives 2500000000000.
        long.TryParse(_settlementCoinCfg[level].coinNum, out coinNum);
        return coinNum;
    }
}
/// <summary>
/// 结算金币配置定义．
/// </summary>
public class SettlementCoinConfig
{
    public int id;
    public int level;
    public string coinNum;

 
}
