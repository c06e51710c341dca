/// <summary>
/// The level-up hint of one part in GlobaldataManager.RedPointHandBook: Enough is whether the part
/// can be levelled up now, Show whether the hint is on (the player hides it by opening the part).
/// </summary>
public class RedPointContent
{
    public bool Show;
    public bool Enough;

    public RedPointContent(bool show, bool enough)
    {
        Show = show;
        Enough = enough;
    }
}
