/*
 * Lets animation events reset a named Animator bool parameter to false.
 */
using UnityEngine;

public class AnimEvent : MonoBehaviour
{
    Animator animator;
	void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void CancelAnima(string name)
	{
        animator.SetBool(name, false);
	}
}
