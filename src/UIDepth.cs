/*
 * Applies a draw order on start: as UI it forces a Canvas with overridden sorting, otherwise it
 * sets the order on each Renderer on this object and its children.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    public int order = 0;
    public bool isUI = true;

    // Use this for initialization
    void Start()
    {
        if (isUI)
        {
            Canvas c = GetComponent<Canvas>();
            if (c == null)
            {
                // Adds a Canvas when none is present so the sorting override can be applied.
                c = gameObject.AddComponent<Canvas>();
            }
            c.overrideSorting = true;
            c.sortingOrder = order;
        }
        else
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                r.sortingOrder = order;
            }
        }
    }
}
