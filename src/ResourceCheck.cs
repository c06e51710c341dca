/*
 * A component whose per-frame Update is empty, so it does nothing.
 */
using UnityEngine;
using DG.Tweening;
public class ResourceCheck : MonoBehaviour
{

    public void Update()
    {
    }
}
