using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 开车强化道具配置．
/// </summary>
public class GetPropsCfg : Singleton<GetPropsCfg> {
    /// <summary>
    /// Guards Init so the resource is loaded and parsed at most once per singleton.
    /// </summary>
    bool _hasInit = false;
    string _configPath = "Config/PropsCofig";
  
    public PropsCofig[] _propsCfg;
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

                PropsCofig[] rows = SerializationUtil.FromJson<PropsCofig[]>(asset.bytes);

                if (rows == null || rows.Length == 0)
                {
                    Debug.LogError("BacktipsData has errors !");
                }
                else
                {
                    _propsCfg = rows;
                }
            }

            // Set even when the file is missing or empty, so a failed load is never retried and
            // _propsCfg keeps its earlier value.
            _hasInit = true;
        }
    }

    /// <summary>
    /// index is a position in the JSON array, not a prop id.
    /// </summary>
    public PropsCofig getProp(int index)
    {
         Init();
          return  _propsCfg[index];
    }
        /// <summary>
        /// 从指定区间中随机取出若干个不重复的道具
        /// </summary>
        public List<PropsCofig> GetProps(int number,int min,int max)
    {
        Init();
        // Picks come only from the half-open index range [min, max), so number is checked
        // against that range as well as the table.
        int total = _propsCfg.Length;
        if (number > total || number > max - min)
        {
            Debug.LogError("Number out of range!");
            return null;
        }
        int i = 0;
        List<int> indexList = new List<int>();
        List<PropsCofig> newList = new List<PropsCofig>();
        // Example: min 2, max 5 gives the pool {2, 3, 4}.
        for (int j = min; j < max; j++)
        {
            indexList.Add(j);
        }
        for (; i < number; i++)
        {
            // The integer overload of Random.Range excludes its upper bound. Removing each drawn
            // index keeps picks distinct.
            int randomIndex = UnityEngine.Random.Range(0, indexList.Count);
            newList.Add(_propsCfg[indexList[randomIndex]]);
            indexList.RemoveAt(randomIndex);
        }
        return newList;
    }
}
/// <summary>
/// 道具配置定义．
/// </summary>
public class PropsCofig
{
    public int id;
    public int rarity;

    public static bool IsEqual(PropsCofig p1,PropsCofig p2) {
        return p1.id == p2.id;
    }

    public static bool IsLegendProp(PropsCofig p1) {
        // Legendary when id modulo 10000 is 4 or more. For example, 20004 gives 4, which is
        // legendary, and 20003 gives 3, which is not.
        return p1.id % 10000 >= 4;
    }
}
