/*
 * Keeps two lists of part icons on the part-selection screen: owned parts as UnLockItem under
 * UnLockRoot, and not-yet-owned parts as LockItem under LockRoot. Each item is instantiated from
 * its prefab, added to its list and given a click callback that opens ChangePartUI's detail view.
 * The owned variant also clears the part's red point and can show a refit guide. Owned items are
 * removed by matching ID and PartID, locked ones by PartID alone.
 */
using Excel;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartChooseUI:MonoBehaviour {
    public List<UnLockItem> UnLockItems = new List<UnLockItem>();
    public List<LockItem> LockItems = new List<LockItem>();
    public Transform UnLockRoot;
    public Transform LockRoot;
    public GameObject UnLockItem;
    public GameObject LockItem;
    public RectTransform[] ReflashRect;
    public void ReflashLayout() {
        StartCoroutine(Rebuild());
    }
    /// <summary>
    /// ReflashRect needs three entries. Yielding a plain value resumes the coroutine on the next
    /// frame, so the third rect is rebuilt a frame after the first two.
    /// </summary>
    public System.Collections.IEnumerator Rebuild() {
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(ReflashRect[0]);
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(ReflashRect[1]);
        yield return 0.5f;
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(ReflashRect[2]);
    }
    void UpdateLayout(RectTransform rect) {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        var localScale = rect.localScale;
        var height = rect.rect.height;
        while(rect.rect.height == 0) {
            Debug.Log(rect.rect.height);
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }
    }
    public void LoadUnLockItem(List<CarPartItem> infos) {
        for(int i = 0; i < infos.Count; i++) {
            UnLockItem item = GameObject.Instantiate(UnLockItem, UnLockRoot).GetComponent<UnLockItem>();
            item.SetInfos(infos[i], false);
            item.ChooseItem = ChoseItemCallBack;
            UnLockItems.Add(item);
        }
    }

    /// <summary>
    /// Iterates backwards so RemoveAt does not skip entries, and removes and destroys every
    /// matching item.
    /// </summary>
    public bool RemoveItem(CarPartItem item) {
        for(int i = UnLockItems.Count - 1; i >= 0; i--) {
            if(UnLockItems[i].ID == item.ID
                && UnLockItems[i].PartID == item.PartID) {
                GameObject.Destroy(UnLockItems[i].gameObject);
                UnLockItems.RemoveAt(i);
            }
        }
        return false;
    }
    /// <summary>
    /// Reload runs only on items whose ID matches, while ResetItem runs on every item; the default
    /// of -1 matches only items with ID -1.
    /// </summary>
    public void ReLoadItem(int id = -1) {
        for(int i = 0; i < UnLockItems.Count; i++) {
            if(UnLockItems[i].ID == id) {
                UnLockItems[i].Reload();
            }
            UnLockItems[i].ResetItem();
        }
    }
    public void ChoseItemCallBack(CarPartItem item, PartProperty property, UnLockItem Unlock) {
        // The part's red point is cleared before its details are shown.
        Singleton<GlobaldataManager>.Instance.SetRedPointShow(item.PartID, false);
        MonoSingleton_OnlyGM<ChangePartUI>.instance.DetailUI.Show();
        MonoSingleton_OnlyGM<ChangePartUI>.instance.DetailUI.ShowDetail(item, property, false);
        MonoSingleton_OnlyGM<ChangePartUI>.instance.DetailUI.SetSword(property.ParSword(item.StarNum), -1);
        if(Singleton<GlobaldataManager>.Instance.isFirstOpenRefit) {
            GuideManager.Instance.ShowRefitGuide_1();
        }
    }
    public void ChoseLockItemCallBack(CarPartItem item, PartProperty property, LockItem lockItem) {
        MonoSingleton_OnlyGM<ChangePartUI>.instance.DetailUI.Show();
        MonoSingleton_OnlyGM<ChangePartUI>.instance.DetailUI.ShowDetail(item, property, true);
        MonoSingleton_OnlyGM<ChangePartUI>.instance.DetailUI.SetSword(property.ParSword(item.StarNum), -1);
    }
    /// <summary>
    /// Each handbook entry becomes a LockItem built from its ID and rarity.
    /// </summary>
    public void LoadLockItem(List<CarPartHandBook> infos) {
        for(int i = 0; i < infos.Count; i++) {
            LockItem item = GameObject.Instantiate(LockItem, LockRoot).GetComponent<LockItem>();
            item.SetInfo(infos[i].ID, infos[i].Rarity);
            item.ChooseItem = ChoseLockItemCallBack;
            LockItems.Add(item);
        }
    }
    public void AddUnlockItem(CarPartItem info) {
        UnLockItem item = GameObject.Instantiate(UnLockItem, UnLockRoot).GetComponent<UnLockItem>();
        item.SetInfos(info, false);
        item.ChooseItem = ChoseItemCallBack;
        UnLockItems.Add(item);
    }
    /// <summary>
    /// The PartID must be present: when Find returns null, accessing gameObject throws.
    /// </summary>
    public void RemoveLockItem(int PartID) {
        LockItem item = LockItems.Find(i => i.PartID == PartID);
        LockItems.Remove(item);
        GameObject.Destroy(item.gameObject);
    }
}
