/*
 * Clears the Animator's ShowEffect bool when an animation event calls AnimEvent.
 */
using UnityEngine;

public class AnimatorEvent : MonoBehaviour
{
    public Animator animator;
    public void AnimEvent()
    {
        animator.SetBool("ShowEffect",false);
    }
}
