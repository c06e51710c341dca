/*
 * Loads part handbook entries from a bundled JSON asset once into a dictionary keyed by PartID,
 * and returns an entry by ID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
public class HandBook
{
    public int PartID;
    public string Name;
    public int Rarity; 
	public int StarNum;
    public int PartType;
    public string Skill;
}


public class GetHandBookConfig : Singleton<GetHandBookConfig>
{
    bool _hasInit;

    string _configPath = "Config/PartHandBook";

    /// <summary>
    /// Stays empty if the asset is missing or unparsable, in which case every GetConfig call
    /// throws.
    /// </summary>
    Dictionary<int, HandBook> _dics = new Dictionary<int, HandBook>();

    public void Init()
    {
        if (_hasInit)
            return;


        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            HandBook[] AllData = SerializationUtil.FromJson<HandBook[]>(completeTextAsset.bytes);

            if (AllData == null || AllData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");

            }
            else
            {
                for (int i = 0; i < AllData.Length; i++)
                {
                    var data = AllData[i];
                    // A repeated PartID keeps the first entry.
                    if(!_dics.ContainsKey(data.PartID))
                    _dics.Add(data.PartID, data);
                }
            }
        }
        _hasInit = true;
    }

    public HandBook GetConfig(int PartID)
    {
        Init();
        // An ID missing from the dictionary throws KeyNotFoundException rather than returning
        // null.
        return _dics[PartID];
    }
}
