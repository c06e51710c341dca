/*
 * Holds three name-to-value tables of AI tuning numbers, one per AI level, filled from three
 * bundled JSON text assets and optionally overwritten from three downloaded JSON files. Init reads
 * the bundled files once. InitNetConfig is a coroutine that fetches files 1 to 3 in turn and
 * overwrites or adds each entry, so downloaded values win over bundled ones whichever runs first.
 * GetConfig calls Init before every lookup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AIConfig
{
    public string ConfigName;
    public float ConfigValue;
}

public class GetAIConfig : Singleton<GetAIConfig>
{
    bool _hasInit;
    public bool _hasNetInit;
    string _configPath1 = "Config/AIConfig1";
    string _configPath2 = "Config/AIConfig2";
    string _configPath3 = "Config/AIConfig3";

    /// <summary>
    /// Index j here pairs with ConfigAics[j], and GetConfig's level 1 maps to index 0.
    /// </summary>
    string[] _AiConfigPaths = { "Config/AIConfig1"
        , "Config/AIConfig2" , "Config/AIConfig3" };

    Dictionary<string, float>[] ConfigAics =
    {
        new Dictionary<string, float>(),
        new Dictionary<string, float>() ,
        new Dictionary<string, float>()
    };

    public void Init()
    {
        // After InitNetConfig sets _hasInit, the bundled files are not read, so keys present only
        // in them stay missing.
        if (_hasInit || _hasNetInit)
            return;
        for(int j=0;j< ConfigAics.Length;j++)
        {
		    TextAsset completeTextAsset = Resources.Load<TextAsset>(_AiConfigPaths[j]);
            if (completeTextAsset != null)
            {
                AIConfig[] textsData = SerializationUtil.FromJson<AIConfig[]>(completeTextAsset.bytes);
                if (textsData == null || textsData.Length == 0)
                {
                    Debug.LogError("BacktipsData has errors !");
                }
                else
                {
                    for (int i = 0; i < textsData.Length; ++i)
                    {
                        var cfg = textsData[i];
                        // A duplicate name keeps its first value, and names already added by a
                        // partial download keep the downloaded value.
                        if (!ConfigAics[j].ContainsKey(cfg.ConfigName))
                            ConfigAics[j].Add(cfg.ConfigName, cfg.ConfigValue);
                    }
                }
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

        var allSucess = true;
        for (int i = 0; i < ConfigAics.Length; i++)
        {
            UnityWebRequest www = UnityWebRequest.Get(
                "https://configs.example/json/AIConfig"+(i+1)+".json");
            yield return www.SendWebRequest();
            // A failed request or an empty body leaves that table as it was and only clears
            // allSucess; the other files still load.
            var data = www.isNetworkError || www.isHttpError ? null : SerializationUtil.FromJson<AIConfig[]>(www.downloadHandler.data);
            www.Dispose();
            if (data == null)
            {
                allSucess = false;
            }
            else
            {
                foreach (var item in data)
                {
                    if (ConfigAics[i].ContainsKey(item.ConfigName)) {
                        ConfigAics[i][item.ConfigName] = item.ConfigValue;
                    }else
                    ConfigAics[i].Add(item.ConfigName, item.ConfigValue);
                }
            }
        }

        // _hasInit is set only when all three downloads parsed, which stops later Init calls from
        // reading bundled files; after a partial failure, Init still fills in the names the
        // download lacked.
        if (allSucess)
        {
            _hasInit = true;

        }


    }

    public float GetConfig(int level, string configname,float DefaultValue =0f)
    {
        Init();
        // level is 1-based and must be 1 to 3: level 2 reads ConfigAics[1].
        level--;
        if (ConfigAics[level].ContainsKey(configname))
            return ConfigAics[level][configname];
        return DefaultValue;
    }
}
