using UnityEngine;

/// <summary>
/// Names, colours and frame sprites of part rarities 0 to 6: 普通, 稀有, 史诗 and 传奇, then 传奇
/// with one to three stars (4 to 6). The starred ones share the 传奇 colour and frame; the item
/// cards light one star per rarity step above 3.
/// </summary>
public static class PartRarity
{
    public const int MaxRarity = 6;

    private static readonly string[] Names = { "普通", "稀有", "史诗", "传奇", "1星传奇", "2星传奇", "3星传奇" };

    // Frame sprites under UI/GaiZhuang/ (ChangePartUI.LoadRes loads these four, plain and big_).
    private static readonly string[] FrameNames = { "white", "blue", "purple", "orange" };

    private static readonly Color[] Colors =
    {
        new Color(1f, 1f, 1f),
        new Color(0.24f, 0.62f, 1f),
        new Color(0.78f, 0.35f, 1f),
        new Color(1f, 0.6f, 0.1f)
    };

    private static int Tier(int rarity)
    {
        return rarity > 3 ? 3 : rarity;
    }

    public static Color GetRarityColor(int rarity)
    {
        return Colors[Tier(rarity)];
    }

    public static string GetRarityString(int rarity)
    {
        return FrameNames[Tier(rarity)];
    }

    public static string GetRarityName(int rarity)
    {
        return Names[rarity];
    }

    /// <summary>
    /// A part can be equipped when its rarity is one of the seven the tables know.
    /// </summary>
    public static bool GetCanUse(int rarity)
    {
        return rarity >= 0 && rarity <= MaxRarity;
    }

    public static string GetUseAbleTips(int rarity)
    {
        return GetCanUse(rarity) ? GetRarityName(rarity) + "零件，可装备" : "该零件不可装备";
    }
}
