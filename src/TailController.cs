/*
 * On start, plays clip "lunzi1" or "lunzi2" depending on the parent TailItem's IsLeft.
 */
using UnityEngine;

public class TailController : MonoBehaviour
{
    void Start()
    {
        var animation = GetComponentInChildren<Animation>();
        animation.Play(transform.GetComponentInParent<TailItem>().IsLeft ? "lunzi1" : "lunzi2");
    }
}
