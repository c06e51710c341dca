/// <summary>
/// Match modes (Global.GameModel). Only Normal ends early once no enemies are left; on the
/// player's death Classic ends the match, NoTimeLimit offers a revive by ad and the others revive.
/// Analytics report the mode as its number plus one.
/// </summary>
public enum GAMEMODE
{
    Normal,
    NoLimit,
    NoTimeLimit,
    Classic
}
