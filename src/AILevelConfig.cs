/*
 * Maps the player's star count to a pack of three AI levels. The rows come from a bundled JSON
 * asset or, after a successful download, from a remote JSON file that replaces them whole.
 * GetAILevelPack scans the rows for the first star range that contains the player's stars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AiLeveLConfig
{
    public int MinStar;
    public int MaxStar;
    public int LowLv;
    public int MidLv;
    public int HighLv;
}

public struct AILevelPack
{
    public AILevelPack(int low ,int mid ,int high)
    {
        LowLv = low;
        MidLv = mid;
        HighLv = high;
    }
    public int LowLv, MidLv , HighLv;
}

public class GetAILevelConfig : Singleton<GetAILevelConfig>
{
    bool _hasInit;
    AiLeveLConfig[] _AiLevelDatas;
    public bool _hasNetInit;
    string _configPath = "Config/AILeveLConfig";

    public void Init()
    {
        // Once a download has succeeded, the bundled rows are not loaded, so they cannot replace
        // the downloaded ones.
        if (_hasInit || _hasNetInit)
            return;
        
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            _AiLevelDatas = SerializationUtil.FromJson<AiLeveLConfig[]>(completeTextAsset.bytes);
            if (_AiLevelDatas == null || _AiLevelDatas.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
            }
        }
        _hasInit = true;

    }

    public IEnumerator InitNetConfig()
    {
        if (_hasNetInit)
        {
            yield break;
        }

        UnityWebRequest www = UnityWebRequest.Get(
            "https://configs.example/json/AILeveLConfig.json");
        yield return www.SendWebRequest();
        if (!www.isNetworkError && !www.isHttpError)
        {
            var data = SerializationUtil.FromJson<AiLeveLConfig[]>(www.downloadHandler.data);
            {
                // An empty or unparsable download leaves the current rows in place and _hasNetInit
                // unset, so the coroutine can be run again.
                if (data != null && data.Length > 0)
                {
                    _AiLevelDatas = data;
                    _hasNetInit = true;
                }

            }
        }
        www.Dispose();
    }

    public AILevelPack GetAILevelPack()
    {
        Init();
        int starNum = Singleton<GlobaldataManager>.Instance.starNum;

        for (int j = 0; j < _AiLevelDatas.Length; j++)
        {
            var item = _AiLevelDatas[j];
            // MaxStar -1 marks an open-ended row: with rows {0,10} and {10,-1}, 15 stars skip the
            // first row (15 is not below 10) and match the second.
            if (item.MaxStar == -1 && starNum >= item.MinStar)
            {
                return new AILevelPack(item.LowLv, item.MidLv, item.HighLv);
            }

            if (starNum >= item.MinStar && starNum < item.MaxStar)
                return new AILevelPack(item.LowLv, item.MidLv, item.HighLv);
        }
        
        // Reached when no row's range covers the star count.
        return new AILevelPack(3 ,3 ,4);
    }
}
