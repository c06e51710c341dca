using System.Collections.Generic;
using UnityEngine;

namespace PartTimeJob
{
    /// <summary>
    /// Persisted per-job strings for the seven job slots, 0 to 6, cached in memory and backed by
    /// PlayerPrefs.
    /// </summary>
    public class JobTimeDataManager : Singleton<JobTimeDataManager>
    {
        
        public Dictionary<int, string> jobTimeDic
        {
            get
            {
                // Loaded lazily on first read. Missing keys are written with their default, so
                // later reads always find them. An empty start time means the job was never
                // started.
                if (d.Count == 0)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if (!PlayerPrefs.HasKey("JobStartTime_" + i))
                        {
                            PlayerPrefs.SetString("JobStartTime_" + i, "");
                            d.Add(i,"");
                        }
                        else
                        {
                            d.Add(i,PlayerPrefs.GetString("JobStartTime_" + i));
                        }
                    }
                }
                
                return d;
            }
            // Only writes to PlayerPrefs; the cached dictionary is not replaced, so pass back the
            // instance obtained from the getter.
            set
            {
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
                if (jpd.Count == 0)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if (!PlayerPrefs.HasKey("JobProfit_" + i))
                        {
                            // Profit is a decimal string that JobItem parses as ulong.
                            PlayerPrefs.SetString("JobProfit_" + i, "0");
                            jpd.Add(i,"0");
                        }
                        else
                        {
                            jpd.Add(i,PlayerPrefs.GetString("JobProfit_" + i));
                        }
                    }
                }
                return jpd;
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
                if (dgd.Count == 0)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if (!PlayerPrefs.HasKey("doubleGet_" + i))
                        {
                            // Format "used,active,startTime". The default start time is a single
                            // space, which ResetAdTime treats as never set.
                            PlayerPrefs.SetString("doubleGet_" + i, "0,0, ");
                            dgd.Add(i,"0,0, ");
                        }
                        else
                        {
                            dgd.Add(i,PlayerPrefs.GetString("doubleGet_" + i));
                        }
                    }
                }
                return dgd;
            }
            set
            {
                foreach (var kv in value)
                {
                    PlayerPrefs.SetString("doubleGet_"+kv.Key,kv.Value);
                }
            }
        }

        private Dictionary<int,string> d=new Dictionary<int,string>();
        private Dictionary<int,string> jpd=new Dictionary<int,string>();
        private Dictionary<int,string> dgd=new Dictionary<int,string>();
    }
}
