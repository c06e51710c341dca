/*
 * Keeps cooldown start times in PlayerPrefs across sessions. Each cooldown name is registered once
 * under a numbered key, cdStartTime_0, cdStartTime_1 and so on, with the count kept in
 * CdNameCount. The name's own key holds its start time as a DateTime string. The in-memory cdNames
 * map is filled from the numbered keys on first use. GetCDStartTime registers an unseen name with
 * the current time, then returns the seconds elapsed since its start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CDManager : Singleton<CDManager>
{

    Dictionary<string, string> cdNames = new Dictionary<string, string>();

    int cdNameCount
    {
        get
        {
            if (!PlayerPrefs.HasKey("CdNameCount"))
                PlayerPrefs.SetInt("CdNameCount", 0);
            return PlayerPrefs.GetInt("CdNameCount");
        }
        set
        {
            PlayerPrefs.SetInt("CdNameCount", value);
        }
    }

    void _Init()
    {
        if (cdNames.Count == 0)
        {
            for (int i = 0; i < cdNameCount; ++i)
            {
                cdNames.Add("cdStartTime_" + i, PlayerPrefs.GetString("cdStartTime_" + i));
            }
        }
    }

    public int GetCDStartTime(string cdName)
    {
        _Init();
        bool isExist = false;
        for (int i = 0; i < cdNames.Count; ++i)
        {
            if (cdNames["cdStartTime_" + i] == cdName)
            {
                isExist = true;
                break;
            }
        }

        if (!isExist)
        {
            PlayerPrefs.SetString(cdName, System.DateTime.Now.ToString());
            PlayerPrefs.SetString("cdStartTime_" + cdNameCount, cdName);
            cdNames.Add("cdStartTime_" + cdNameCount, cdName);
            cdNameCount++;
        }

        return GetStartTime(cdName);
    }

    public void SetCDStartTime(string cdName, string newStartTime)
    {
        PlayerPrefs.SetString(cdName, newStartTime);
    }

    public int GetStartTime(string name)
    {
        // The result is truncated to whole seconds: a start 90.7 seconds ago gives 90.
        TimeSpan ts1 = System.DateTime.Now.Subtract(Convert.ToDateTime(PlayerPrefs.GetString(name)));
        return (int)ts1.TotalSeconds;
    }
}
