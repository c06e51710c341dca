/// <summary>
/// One front for the two compose stations of the menu, NewGameManager.compose_0 and compose_1: the
/// normal one (ComposeUI.IsNormal, rarities 0 to 2 merged) and the elite one (rarities 3 to 5).
/// Calls about the part lists, costs and buttons go to both; red points go to the station of a
/// group. The menu scene holds one, beside NewGameManager.
/// </summary>
public class ComposeManager : MonoSingleton_OnlyGM<ComposeManager>
{
    private ComposeUI[] Stations
    {
        get
        {
            NewGameManager menu = MonoSingleton_OnlyGM<NewGameManager>.Instance;
            return new ComposeUI[] { menu.compose_0, menu.compose_1 };
        }
    }

    public void LoadItems()
    {
        foreach (ComposeUI station in Stations)
        {
            station.LoadItems();
        }
    }

    public void ReflashItem(int id, int partType)
    {
        foreach (ComposeUI station in Stations)
        {
            station.ReflashItem(id, partType);
        }
    }

    public void SetButton()
    {
        foreach (ComposeUI station in Stations)
        {
            station.SetButton();
        }
    }

    /// <summary>
    /// Re-checks the targets' red points of the normal station (group 0), the elite one (1) or both
    /// (-1), and the page-bar point of each: 3 for normal, 4 for elite, which shows from level 20.
    /// </summary>
    public void ReflashRePoint(int group)
    {
        foreach (ComposeUI station in Stations)
        {
            if (group != -1 && station.IsNormal != (group == 0))
            {
                continue;
            }
            bool show = station.CheckRePoint();
            if (station.IsNormal)
                MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(3, show);
            else
                MonoSingleton_OnlyGM<NewGameManager>.Instance.ShowRedPoint(4, show && Singleton<GlobaldataManager>.Instance.level >= 20);
        }
    }

    /// <summary>
    /// The compose guide's cards, listed on the normal station.
    /// </summary>
    public ComBoItem[] LoadGuideItems()
    {
        return System.Array.Find(Stations, station => station.IsNormal).LoadFirstGame();
    }
}
