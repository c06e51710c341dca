/*
 * Forwards die and rebirth notifications to optional delegates, passing ChStatus and this
 * transform. DieCompleted resets local position and rotation, and RebirthComplete resets only
 * position, before raising the event.
 */
using UnityEngine;

public class CharacterEvent : MonoBehaviour
{
    private Animator animator;

    public DieEvent DieEndEvent;
    public DieEvent DieCompeleteEvent;
    public ReBirthEvent RebirthCompleteEvent;

    public CharacterStatus ChStatus;
    void Start()
    {
        animator = GetComponent<Animator>();
    }
 
    public void DieEnd()
    {
        if (DieEndEvent != null)
        {
            DieEndEvent(ChStatus, transform);
        }
    }
    public void DieCompleted()
    {
        // The reset comes first so handlers see the reset pose.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        if (DieCompeleteEvent != null)
        {
            DieCompeleteEvent(ChStatus, transform);
        }
    }
    public void RebirthComplete()
    { 
        transform.localPosition = Vector3.zero;
        if (RebirthCompleteEvent != null)
        {
            RebirthCompleteEvent(ChStatus, transform);
        }
     
    }
}
