/*
 * Loads the list of AI display names from a bundled JSON asset once and hands them out by
 * position. Names come back either singly or as a random set of distinct names that leaves out the
 * player's own name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AINameConfig
{
    public int id;
    public string name;
}

public class GetAINameCfg : Singleton<GetAINameCfg>
{
    bool _hasInit;

    public AINameConfig[] _aiNameCfg;

    string _configPath = "Config/AINameConfig";

    public void Init()
    {
        if (_hasInit)
            return;
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            AINameConfig[] textsData = SerializationUtil.FromJson<AINameConfig[]>(completeTextAsset.bytes);
            if (textsData == null || textsData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
                 
            }
            else
            {
                _aiNameCfg = textsData;
            }
        }
        _hasInit = true;
    }

    public string GetName(int index)
    {
        Init();
        // Only the upper bound is checked; an index at or past the end logs an error and gives
        // null.
        if(index < _aiNameCfg.Length)
            return _aiNameCfg[index].name;
        Debug.LogError("Index out of range!");
        return null;
    }

    public int GetAllNameNumber()
    {
        Init();
        return _aiNameCfg.Length;
    }

    //随机生成number个机器人的名字防止重复
    public List<string> GetNames(int number)
    {
        int AllNumber = GetAllNameNumber();
        // Returns null rather than a partial list when more names are asked for than exist.
        if (number > AllNumber)
        {
            Debug.LogError("Number out of range!");
            return null;
        }

        int i = 0;
        List<int> usedNums = new List<int>();
        List<string> NameList = new List<string>();
        //防止重复
        for (int j = 0; j < AllNumber; j++)
        {
            // usedNums starts with every position from 0 to AllNumber-1 and shrinks as positions
            // are drawn.
            usedNums.Add(j);
        }

        // Every draw leaves the pool; a draw equal to the player name is not kept, so asking for
        // every name returns one fewer when the player bears one of them.
        while (i < number && usedNums.Count > 0)
        {
            // Range with int bounds excludes the upper bound, so randInt is always a valid index
            // into usedNums.
            int randInt = UnityEngine.Random.Range(0, usedNums.Count);
            if (GetName(usedNums[randInt]) != Singleton<GlobaldataManager>.Instance.playerName)
            {
                NameList.Add(GetName(usedNums[randInt]));
                i++;
            }
            usedNums.RemoveAt(randInt);
        }
        return NameList;
    }
}
