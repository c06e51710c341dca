/*
 * Picks random parts for AI opponents. Init sorts GlobaldataManager's part handbook into three
 * lists by part type and loads per-level weight rows from a bundled JSON asset. GetConfigPartID
 * draws a rarity from the current level's weights, then a random part of that type and rarity.
 * GetConfigPartLevel draws a level from a rarity's range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Data;
using System.IO;
using Excel;

public class AIComponentConfig
{
    public int Level;
    public int Normal;
    public int Rare;
    public int Epic;
    public int Legend;
    
    public int NormalMin;
    public int NormalMax;
    public int RareMin;
    public int RareMax;
    public int EpicMin;
    public int EpicMax;
    public int LegendMin;
    public int LegendMax;
}
public class GetAIComponentConfig : Singleton<GetAIComponentConfig>
{
    bool _hasInit;

    AIComponentConfig[] _Configs;

    string _configPath = "Config/GetAIComponentConfig";

    List<List<CarPartHandBook>> _HandBooks = new List<List<CarPartHandBook>>();

    public void Init()
    {
        if (_hasInit)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            _HandBooks.Add(new List<CarPartHandBook>());
        }
        // The handbook is read only on the first Init, so it must be filled before any part is
        // requested; PartType must be 0 to 2.
        foreach (var key in Singleton<GlobaldataManager>.Instance.ParsHandBook.Keys)
        {
            var Item = Singleton<GlobaldataManager>.Instance.ParsHandBook[key];
            _HandBooks[Item.PartType].Add(Item);
        }

        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            AIComponentConfig[] rows = SerializationUtil.FromJson<AIComponentConfig[]>(completeTextAsset.bytes);

            if (rows == null || rows.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");

            }
            else
            {
                _Configs = rows;
            }
        }
        _hasInit = true;
    }



    /// <summary>
    /// Opens the file read-only while allowing other readers, and returns the binary Excel
    /// workbook's sheets as a DataSet.
    /// </summary>
    private DataSet ReadExcel(string path)
    {
        FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        IExcelDataReader excelReader = ExcelReaderFactory.CreateBinaryReader(fileStream);
        return excelReader.AsDataSet();
    }
    



	/// <summary>
	/// Ten weighted slots, refilled by each GetConfigPartID call.
	/// </summary>
	int[] RarityShare = new int[10];

    
    public int GetConfigPartID(int PartType)
    {
        Init();
        // A level at or above the last index uses the last row: with five rows, level 7 reads row
        // 4.
        var _config = _Configs[Singleton<GlobaldataManager>.Instance.level >= _Configs.Length -1 ? _Configs.Length-1 :
            Singleton<GlobaldataManager>.Instance.level];
        int startNum = 0;
        for (int i = 0; i < _config.Normal; i++)
        {
            RarityShare[startNum] = 0;
            startNum++;
        }

        for (int i = 0; i < _config.Rare; i++)
        {
            RarityShare[startNum] = 1;
            startNum++;
        }

        for (int i = 0; i < _config.Epic; i++)
        {
            RarityShare[startNum] = 2;
            startNum++;
        }

        for (int i = 0; i < _config.Legend; i++)
        {
            RarityShare[startNum] = 3;
            startNum++;
        }
        // Normal, Rare, Epic and Legend counts fill the slots in that order. With 5, 3, 2 and 0,
        // the draw gives rarity 0 half the time, rarity 1 three times in ten and rarity 2 twice in
        // ten. Slots beyond the counts' sum keep values from earlier calls.
        int getrarity = RarityShare[UnityEngine.Random.Range(0, 10)];
        var handbooks = _HandBooks[PartType].FindAll(handbook => handbook.Rarity == getrarity).ToArray();
        // The part type must have at least one part of the drawn rarity.
        return handbooks[UnityEngine.Random.Range(0, handbooks.Length)].ID;
    }

    public int GetConfigPartLevel(int rarity)
    {
        Init();
        var _config = _Configs[Singleton<GlobaldataManager>.Instance.level >=( _Configs.Length - 1) ? (_Configs.Length - 1) :
            Singleton<GlobaldataManager>.Instance.level];
        if(rarity==0)
        {
            // The maximum is exclusive: NormalMin 1 and NormalMax 5 give 1 to 4.
            return UnityEngine.Random.Range(_config.NormalMin, _config.NormalMax);
        }
        if (rarity == 1)
        {
            return UnityEngine.Random.Range(_config.RareMin, _config.RareMax);
        }
        if (rarity == 2)
        {
            return UnityEngine.Random.Range(_config.EpicMin, _config.EpicMax);
        }
        if (rarity == 3)
        {
            return UnityEngine.Random.Range(_config.LegendMin, _config.LegendMax);
        }
        // Any rarity other than 0 to 3 gets level 1.
        return 1;
    }
}
