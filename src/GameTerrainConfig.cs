/*
 * Static play-area settings. SetTerrainSize uses 75 by 75 when First is true and 160 by 100
 * otherwise, and puts TerrainCenter at the middle of that area.
 */
using UnityEngine;

public static class GameTerrainConfig
{
    public const float Margin = 0.25f;
    public const int ColNums = 2;
    public const int RowNums = 2;

    public static int Width = 160;
    public static int Height = 100;
    public static Vector3 TerrainCenter;
    public static void SetTerrainSize(bool First)
    {
        if (First)
        {
            Width = 75;
            Height = 75;
        }
        else
        {
            Width = 160;
            Height = 100;
        }
        // For example, 160 by 100 gives a centre of (80, 0, 50).
        TerrainCenter = new Vector3(Width / 2f, 0, Height / 2f);
    }
}
