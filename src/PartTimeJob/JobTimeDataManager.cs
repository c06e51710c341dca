/*
 * Lazily loads three per-slot string tables for seven slots from PlayerPrefs, under the keys
 * JobStartTime_, JobProfit_ and doubleGet_ followed by the slot number. Any missing key is seeded
 * with a default: an empty start time, a profit of "0", and a doubling record of "0,0, ". Each
 * getter fills its cache only while the cache is empty, then returns the cached dictionary itself.
 * Each setter writes every entry of the dictionary it is given to PlayerPrefs but leaves the cache
 * alone, so the cache reflects changes only when callers mutate the dictionary they got.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PartTimeJob
{
    public class JobTimeDataManager : Singleton<JobTimeDataManager>
    {
        
        public Dictionary<int, string> jobTimeDic
        {
            get
            {
                // A non-empty cache is returned as is, so PlayerPrefs are read once per instance.
                // The 7 matches the seven entries of jobSpendTime.
                if (_jobTimeDic.Count == 0)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if (!PlayerPrefs.HasKey("JobStartTime_" + i))
                        {
                            PlayerPrefs.SetString("JobStartTime_" + i, "");
                            _jobTimeDic.Add(i,"");
                        }
                        else
                        {
                            _jobTimeDic.Add(i,PlayerPrefs.GetString("JobStartTime_" + i));
                        }
                    }
                }
                
                return _jobTimeDic;
            }
            set
            {
                // Only keys present in value are written; keys missing from it keep their stored
                // value.
                foreach (var kv in value)
                {
                    PlayerPrefs.SetString("JobStartTime_"+kv.Key,kv.Value);
                }
            }
        }
        public Dictionary<int, string> jobProfitDic
        {
            get
            {
                if (_jobProfitDic.Count == 0)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if (!PlayerPrefs.HasKey("JobProfit_" + i))
                        {
                            PlayerPrefs.SetString("JobProfit_" + i, "0");
                            _jobProfitDic.Add(i,"0");
                        }
                        else
                        {
                            _jobProfitDic.Add(i,PlayerPrefs.GetString("JobProfit_" + i));
                        }
                    }
                }
                return _jobProfitDic;
            }
            set
            {
                foreach (var kv in value)
                {
                    PlayerPrefs.SetString("JobProfit_"+kv.Key,kv.Value);
                }
            }
        }
        public Dictionary<int, string> doubleGetDic
        {
            get
            {
                if (_doubleGetDic.Count == 0)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if (!PlayerPrefs.HasKey("doubleGet_" + i))
                        {
                            // Record layout is usedToday,active,startTime. A single space stands
                            // for no start time, and ResetAdTime skips records that have it.
                            PlayerPrefs.SetString("doubleGet_" + i, "0,0, ");
                            _doubleGetDic.Add(i,"0,0, ");
                        }
                        else
                        {
                            _doubleGetDic.Add(i,PlayerPrefs.GetString("doubleGet_" + i));
                        }
                    }
                }
                return _doubleGetDic;
            }
            set
            {
                foreach (var kv in value)
                {
                    PlayerPrefs.SetString("doubleGet_"+kv.Key,kv.Value);
                }
            }
        }

        private Dictionary<int,string> _jobTimeDic=new Dictionary<int,string>();
        private Dictionary<int,string> _jobProfitDic=new Dictionary<int,string>();
        private Dictionary<int,string> _doubleGetDic=new Dictionary<int,string>();
    }
}
