// Stand-in for the EnhanceScrollView plugin script (a horizontal carousel of items), not the real script: only what src/ calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its children are the items, laid out along x. A drag moves them all by the drag's x; when the
/// drag ends they snap so that the item nearest the centre (x = 0) sits on it.
/// </summary>
public class EnhanceScrollView : MonoBehaviour
{
    readonly List<Transform> items = new List<Transform>();

    List<Transform> Items()
    {
        items.Clear();
        foreach (Transform child in transform) if (child != null) items.Add(child);
        return items;
    }

    public void OnDragEnhanceViewMove(Vector2 delta)
    {
        foreach (Transform item in Items())
        {
            Vector3 p = item.localPosition;
            item.localPosition = new Vector3(p.x + delta.x, p.y, p.z);
        }
    }

    public void OnDragEnhanceViewEnd()
    {
        List<Transform> all = Items();
        if (all.Count == 0) return;
        Transform nearest = all[0];
        foreach (Transform item in all)
            if (Mathf.Abs(item.localPosition.x) < Mathf.Abs(nearest.localPosition.x)) nearest = item;
        float shift = -nearest.localPosition.x;
        OnDragEnhanceViewMove(new Vector2(shift, 0f));
    }
}
