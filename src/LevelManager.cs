/// <summary>
/// Legacy level page: a ScrollTemplate list of Leveltem scenes that opens on the current scene
/// level; the item stopped in the middle becomes the scene played.
/// </summary>
public class LevelManager : UIModule
{
    public ScrollTemplate scrollTemplate;

    public override void Show()
    {
        base.Show();
        scrollTemplate.SelectLevelItem(Singleton<GlobaldataManager>.Instance.sceneLevel);
    }
}
