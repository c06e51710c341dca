/*
 * Loads the table of showcase amounts from a JSON text resource once, on first use, and returns
 * the text value of a row as a long. The row is chosen by zero-based array index, and GetShowNum
 * calls Init itself.
 */
using UnityEngine;
/// <summary>
/// 成车性价比配置．
/// </summary>
public class GetShowCarProfitCfg : Singleton<GetShowCarProfitCfg> {
    bool _hasInit = false;
    string _configPath = "Config/ShowCarProfitConfig";
  
    public ShowCarProfitConfig[] _showCarProfitCfg;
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

                ShowCarProfitConfig[] rows = SerializationUtil.FromJson<ShowCarProfitConfig[]>(asset.bytes);

                if (rows == null || rows.Length == 0)
                {
                    Debug.LogError("BacktipsData has errors !");
                }
                else
                {
                    _showCarProfitCfg = rows;
                }
            }

            _hasInit = true;
        }
    }

       public long GetShowNum(int level)
    {
        Init();
        // long.Parse throws when the text is not a whole number that fits in a long; unlike
        // GetCoinNum, there is no fallback to 0 here.
        return  long.Parse(_showCarProfitCfg[level].showNum);
    }
}
/// <summary>
/// 成车性价比配置定义．
/// </summary>
public class ShowCarProfitConfig
{
    public int id;
    public int level;
    public string showNum;

 
}
