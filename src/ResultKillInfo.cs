using System.Collections.Generic;

/// <summary>
/// A kill of the player's kept for the end of the match: whether it was first blood, the kill
/// streak (ContinueKill) and the total kills (TotalKillNum) it counts, 0 where the info is not
/// about that count.
/// </summary>
public class ResultKillInfo
{
    public bool FirstBlood;
    public int ContinueKill;
    public int TotalKillNum;

    public ResultKillInfo(bool firstBlood, int continueKill, int totalKillNum)
    {
        FirstBlood = firstBlood;
        ContinueKill = continueKill;
        TotalKillNum = totalKillNum;
    }
}

public static class ResultKillInfoCreator
{
    /// <summary>
    /// The infos for one kill, split the way GameInfoManager.ShowKillTips splits its kill tips: a
    /// kill that is both a streak (2 or more) and a high total (3 or more) gives a streak info with
    /// total 0 and a total info with streak 0; any other kill gives one info with both counts.
    /// </summary>
    public static IEnumerable<ResultKillInfo> GetInfos(bool firstBlood, int killingNum, int saveKillNum)
    {
        List<ResultKillInfo> infos = new List<ResultKillInfo>();
        if (killingNum >= 2 && saveKillNum >= 3)
        {
            infos.Add(new ResultKillInfo(firstBlood, killingNum, 0));
            infos.Add(new ResultKillInfo(firstBlood, 0, saveKillNum));
        }
        else
        {
            infos.Add(new ResultKillInfo(firstBlood, killingNum, saveKillNum));
        }
        return infos;
    }
}
