/// <summary>
/// One leaderboard row as Global fills it and RankItem shows it: rank, length (the car's Sword
/// score), name, whether it is the player's row and whether the row is shown at all.
/// </summary>
public class RankInfo
{
    public int rank;
    public int len;
    public string name;
    public bool isPlayer;
    public bool isShow;

    public RankInfo(int rank, int len, string name, bool isPlayer, bool isShow)
    {
        SetInfo(rank, len, name, isPlayer, isShow);
    }

    public void SetInfo(int rank, int len, string name, bool isPlayer, bool isShow)
    {
        this.rank = rank;
        this.len = len;
        this.name = name;
        this.isPlayer = isPlayer;
        this.isShow = isShow;
    }
}
