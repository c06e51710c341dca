/*
 * Unless its character is dead, tells any Part entering this trigger to move toward this object as
 * its eat target.
 */
using UnityEngine;

public class EatCheck : MonoBehaviour
{
    public CharacterStatus st;
    public void OnTriggerEnter(Collider other)
    {
        if (st.IsDie)
        {
            return;
        }
        if (other.CompareTag("Part"))
        {
            other.GetComponent<SceneResource>().SetBeEatTarget(transform);
        }
    }
}
