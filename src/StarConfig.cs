/*
 * Maps a finishing rank to a star reward, using a separate table of rank bands for each lobby
 * size. LoadConfig fills the static StarDic, keyed by lobby size, and must run before GetStar.
 * GetStar walks that size's bands in order and returns the stars of the first band containing the
 * rank.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// An inclusive rank range paired with the stars it awards.
/// </summary>
public struct GetStarInfo
{
    int minRank;
    int MaxRank;

    public int RecordStar;
    public GetStarInfo(int min,int max,int recordStar)
    {
        minRank = min;
        MaxRank = max;
        RecordStar = recordStar;
    }
    public bool CheckValue(int rank)
    {
        // Both bounds are inclusive, so the band (2, 5) accepts ranks 2 through 5.
        if (rank >= minRank && rank <= MaxRank)
            return true;
        else
            return false;

    }
}
public static class StarConfig
{
    static Dictionary<int, List<GetStarInfo>> StarDic = new Dictionary<int, List<GetStarInfo>>();
    /// <summary>
    /// Tables for lobbies of 10, 15, 20 and 25 cars; calling again does not add them twice.
    /// </summary>
    public static void LoadConfig()
    {
        List<GetStarInfo> starInfos = new List<GetStarInfo>();
        // Bands run from first place at 5 stars down to 1 star, with 999 serving as an open upper
        // end.
        starInfos.Add(new GetStarInfo(1, 1, 5));
        starInfos.Add(new GetStarInfo(2, 5, 4));
        starInfos.Add(new GetStarInfo(6, 8, 3));
        starInfos.Add(new GetStarInfo(9, 9, 2));
        starInfos.Add(new GetStarInfo(10, 999, 1));
        if (!StarDic.ContainsKey(10))
        {
            StarDic.Add(10, starInfos);
        }

        starInfos = new List<GetStarInfo>();
        starInfos.Add(new GetStarInfo(1, 1, 5));
        starInfos.Add(new GetStarInfo(2, 7, 4));
        starInfos.Add(new GetStarInfo(8, 12, 3));
        starInfos.Add(new GetStarInfo(13, 14, 2));
        starInfos.Add(new GetStarInfo(15, 999, 1));
        if (!StarDic.ContainsKey(15))
        {
            StarDic.Add(15,starInfos);
        }

        starInfos = new List<GetStarInfo>();
        starInfos.Add(new GetStarInfo(1, 1, 5));
        starInfos.Add(new GetStarInfo(2, 7, 4));
        starInfos.Add(new GetStarInfo(8, 14, 3));
        starInfos.Add(new GetStarInfo(15, 18, 2));
        starInfos.Add(new GetStarInfo(19, 999, 1));
        if (!StarDic.ContainsKey(20))
        {
            StarDic.Add(20, starInfos);
        }

        starInfos = new List<GetStarInfo>();
        starInfos.Add(new GetStarInfo(1, 1, 5));
        starInfos.Add(new GetStarInfo(2, 10, 4));
        starInfos.Add(new GetStarInfo(11, 15, 3));
        starInfos.Add(new GetStarInfo(16, 20, 2));
        starInfos.Add(new GetStarInfo(21, 999, 1));
        if (!StarDic.ContainsKey(25))
        {
            StarDic.Add(25, starInfos);
        }
    }
    /// <summary>
    /// MaxEnemy must be 10, 15, 20 or 25 or the dictionary lookup throws; a rank outside every band
    /// gives 0.
    /// </summary>
    public static int GetStar(int MaxEnemy,int rank)
    {
        if (StarDic[MaxEnemy] == null)
            return 0;
        // For a 15-car lobby, rank 9 falls in the band 8 to 12 and gives 3 stars.
        foreach(GetStarInfo starInfo in StarDic[MaxEnemy])
        {
            if (starInfo.CheckValue(rank))
                return starInfo.RecordStar;
        }
        return 0;

    }



}
