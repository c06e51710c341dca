using UnityEngine;

/// <summary>
/// One scene on the legacy level page. ScrollTemplate selects the item under the screen centre:
/// an unlocked scene (up to GlobaldataManager.maxSceneLevel) becomes the one played and its item
/// is shown enlarged.
/// </summary>
public class Leveltem : MonoBehaviour
{
    //场景等级
    public int level;

    private static readonly Vector3 SelectedScale = new Vector3(1.3f, 1.3f, 1.3f);

    public void Select()
    {
        if (level > Singleton<GlobaldataManager>.Instance.maxSceneLevel)
        {
            return;
        }
        Singleton<GlobaldataManager>.Instance.sceneLevel = level;
        MonoSingleton_OnlyGM<MyGameManager>.Instance.mainMgr.SetBg();
        foreach (Leveltem item in transform.parent.GetComponentsInChildren<Leveltem>())
        {
            item.transform.localScale = item == this ? SelectedScale : Vector3.one;
        }
    }
}
