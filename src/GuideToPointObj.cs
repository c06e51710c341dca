/*
 * Sets the tutorial's arrival flag when a collider tagged PlayerBody enters this trigger.
 */
using UnityEngine;

public class GuideToPointObj : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerBody"))
        {
            MonoSingleton_OnlyGM<FirstGameGuid>.instance.isArraid = true;
        }
    }
}
