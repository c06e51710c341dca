/*
 * Loads the per-level coin table from a JSON text resource once, on first use, and returns whole
 * rows by zero-based array index. GetConfig calls Init itself, so no setup call is needed.
 */
using UnityEngine;
/// <summary>
/// 开车时击杀怪物金币配置．
/// </summary>
public class GetResultCoinConfig : Singleton<GetResultCoinConfig> {
    bool _hasInit = false;
    string _configPath = "Config/ResultCoinConfig";
    private ResultCoinConfig[] _resultCoinCfg = null;
    public bool _hasNetInit;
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

                // The parse result is stored directly, so a null or empty result still replaces
                // the field; the check below only logs it.
                _resultCoinCfg = SerializationUtil.FromJson<ResultCoinConfig[]>(asset.bytes);

                if (_resultCoinCfg == null || _resultCoinCfg.Length == 0)
                {
                    Debug.LogError("BacktipsData has errors !");
                }
            }

            _hasInit = true;
        }
    }

 
    public ResultCoinConfig GetConfig(int level) {
        Init();
        // level is used as the array position and is not matched against the row's Level field.
        return _resultCoinCfg[level];
    }
}
/// <summary>
/// 等级配置定义．
/// </summary>
public class ResultCoinConfig
{
    public int Level;
    public int ResultCoin;
    public int KillCoin;
   
}
