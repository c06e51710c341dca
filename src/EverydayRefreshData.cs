/*
 * Keeps daily ad-watch allowances and reward-box timestamps in Unity PlayerPrefs so they persist
 * between sessions. Each property getter first seeds its key with a default when the key is
 * absent, then reads it back, so even a plain read can write to PlayerPrefs. Timestamps are stored
 * as strings from DateTime.ToString and read back with Convert.ToDateTime, both under the current
 * culture. IsNewDay ties the parts together: when the stored day differs from today, it records
 * today and restores the six per-day counters to their starting values.
 */
using System;

/// <summary>
/// Reached through the Singleton base and holds no fields of its own; all state lives in
/// PlayerPrefs keys named after each property.
/// </summary>
public class EverydayRefreshData : Singleton<EverydayRefreshData>
{
    /// <summary>
    /// Day marker for the daily reset, seeded with a fixed past moment when the key is missing.
    /// </summary>
    public string EverydayAdStartDate
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("EverydayAdStartDate"))
            {
                UnityEngine.PlayerPrefs.SetString("EverydayAdStartDate", "2020/6/6 0:00:00");
            }
            return UnityEngine.PlayerPrefs.GetString("EverydayAdStartDate");
        }
        set
        {
            UnityEngine.PlayerPrefs.SetString("EverydayAdStartDate", value);
        }
    }
    public bool IsNewDay
    {
        get
        {
            // Only calendar days are compared, so the time of day is ignored, and any difference,
            // forward or backward, counts as a new day. Example: the stored value is yesterday's
            // midnight and now is today at 09:30, so the dates differ and flag is true.
            bool flag = !DateTime.Now.Date.Equals(Convert.ToDateTime(EverydayAdStartDate).Date);
            if(flag)
            {
                // Today's midnight is written before the counters are reset, so a second read on
                // the same day finds equal dates and returns false; only the first read each day
                // reports true and resets anything.
                EverydayAdStartDate = DateTime.Now.Date.ToString();
                // These reset values equal each counter's getter default, so a fresh install and a
                // new day start with the same allowances.
                CoinAdTime = 5;
                DiamondAdTime = 5;
                BoxAdTime = 10;
                PropAdTime = 5;
                TiliAdTime = 10;
                FreeMainSuperBoxTime = 3;
            }
            return flag;
        }
    }
    public int FreeMainSuperBoxTime
    {
        get
        {
            if(!UnityEngine.PlayerPrefs.HasKey("FreeMainSuperBoxTime"))
            {
                // The default of 3 matches the value IsNewDay restores each day.
                UnityEngine.PlayerPrefs.SetInt("FreeMainSuperBoxTime", 3);
            }
            return UnityEngine.PlayerPrefs.GetInt("FreeMainSuperBoxTime");
        }
        set
        {
            UnityEngine.PlayerPrefs.SetInt("FreeMainSuperBoxTime", value);
        }
    }
    public DateTime LastOpenCoinAdTime
    {
        get
        {            
            if (!UnityEngine.PlayerPrefs.HasKey("LastOpenCoinAdTime"))
            {
                // A missing key gets a fixed past moment, so a first read returns a time earlier
                // than now.
                UnityEngine.PlayerPrefs.SetString("LastOpenCoinAdTime", "2020/6/6 0:00:00");
            }
            return Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("LastOpenCoinAdTime"));
        }
        set
        {
            // ToString drops fractional seconds, so a value read back can be up to one second
            // earlier than the one assigned.
            UnityEngine.PlayerPrefs.SetString("LastOpenCoinAdTime", value.ToString());
        }
    }
    public int CoinAdTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("CoinAdTime"))
            {
                UnityEngine.PlayerPrefs.SetInt("CoinAdTime", 5);
            }
            return UnityEngine.PlayerPrefs.GetInt("CoinAdTime");
        }
        set
        {
            // Any int is stored unchecked, so zero or negative counts are kept as given.
            UnityEngine.PlayerPrefs.SetInt("CoinAdTime", value);
        }
    }
    public DateTime LastOpenDiamondAdTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("LastOpenDiamondAdTime"))
            {
                UnityEngine.PlayerPrefs.SetString("LastOpenDiamondAdTime", "2020/6/6 0:00:00");
            }
            return Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("LastOpenDiamondAdTime"));
        }
        set
        {
            UnityEngine.PlayerPrefs.SetString("LastOpenDiamondAdTime", value.ToString());
        }
    }
    public int DiamondAdTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("DiamondAdTime"))
            {
                UnityEngine.PlayerPrefs.SetInt("DiamondAdTime", 5);
            }
            return UnityEngine.PlayerPrefs.GetInt("DiamondAdTime");
        }
        set
        {
            UnityEngine.PlayerPrefs.SetInt("DiamondAdTime", value);
        }
    }
    /// <summary>
    /// Follows the same seed-then-parse pattern as LastOpenCoinAdTime, under its own key.
    /// </summary>
    public DateTime LastOpenBoxAdTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("LastOpenBoxAdTime"))
            {
                UnityEngine.PlayerPrefs.SetString("LastOpenBoxAdTime", "2020/6/6 0:00:00");
            }
            return Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("LastOpenBoxAdTime"));
        }
        set
        {
            UnityEngine.PlayerPrefs.SetString("LastOpenBoxAdTime", value.ToString());
        }
    }
    public int BoxAdTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("BoxAdTime"))
            {
                // The default of 10 matches the daily reset in IsNewDay.
                UnityEngine.PlayerPrefs.SetInt("BoxAdTime", 10);
            }
            return UnityEngine.PlayerPrefs.GetInt("BoxAdTime");
        }
        set
        {
            UnityEngine.PlayerPrefs.SetInt("BoxAdTime", value);
        }
    }
    public DateTime LastOpenPropAdTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("LastOpenPropAdTime"))
            {
                UnityEngine.PlayerPrefs.SetString("LastOpenPropAdTime", "2020/6/6 0:00:00");
            }
            return Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("LastOpenPropAdTime"));
        }
        set
        {
            UnityEngine.PlayerPrefs.SetString("LastOpenPropAdTime", value.ToString());
        }
    }
    public int PropAdTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("PropAdTime"))
            {
                UnityEngine.PlayerPrefs.SetInt("PropAdTime", 5);
            }
            return UnityEngine.PlayerPrefs.GetInt("PropAdTime");
        }
        set
        {
            UnityEngine.PlayerPrefs.SetInt("PropAdTime", value);
        }
    }
    public int TiliAdTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("TiliAdTime"))
            {
                // The default of 10 matches the daily reset in IsNewDay.
                UnityEngine.PlayerPrefs.SetInt("TiliAdTime", 10);
            }
            return UnityEngine.PlayerPrefs.GetInt("TiliAdTime");
        }
        set
        {
            UnityEngine.PlayerPrefs.SetInt("TiliAdTime", value);
        }
    }
    public DateTime FreeNormalBoxTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("FreeNormalBoxTime"))
            {
                // This key is seeded with a fixed past moment, unlike the higher and super box
                // times below, which are seeded with the current moment.
                UnityEngine.PlayerPrefs.SetString("FreeNormalBoxTime", "2020/5/20 18:15:29");
            }

            return Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("FreeNormalBoxTime"));
        }
        set
        {
            UnityEngine.PlayerPrefs.SetString("FreeNormalBoxTime", value.ToString());            
        }
    }

    public DateTime FreeHigherBoxTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("FreeHigherBoxTime"))
            {
                // The first read stores the current moment, so later reads return the time the key
                // was first read until the setter replaces it.
                UnityEngine.PlayerPrefs.SetString("FreeHigherBoxTime", DateTime.Now.ToString());
            }
            return Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("FreeHigherBoxTime"));
        }
        set
        {
            UnityEngine.PlayerPrefs.SetString("FreeHigherBoxTime", value.ToString());
        }
    }
    public DateTime FreeSuperBoxTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("FreeSuperBoxTime"))
            {
                UnityEngine.PlayerPrefs.SetString("FreeSuperBoxTime", DateTime.Now.ToString());
            }
            return Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("FreeSuperBoxTime"));
        }
        set
        {
            UnityEngine.PlayerPrefs.SetString("FreeSuperBoxTime", value.ToString());
        }
    }
    public DateTime SuperBoxStartTime
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("SuperBoxStartTime"))
            {
                // This uses the same seed-on-first-read as above; SuperBoxStartTime is stored
                // separately from FreeSuperBoxTime, and nothing in this class updates either one
                // except its own setter.
                UnityEngine.PlayerPrefs.SetString("SuperBoxStartTime", DateTime.Now.ToString());
            }
            return Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("SuperBoxStartTime"));
        }
        set
        {
            UnityEngine.PlayerPrefs.SetString("SuperBoxStartTime", value.ToString());
        }
    }
}
