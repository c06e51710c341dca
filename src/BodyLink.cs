/*
 * Anchor transforms on a car body for weapons, wheels and the UAV.
 */
using UnityEngine;

public class BodyLink : MonoBehaviour
{
    public Transform WeaponPoint_Forward;
    public Transform WeaponPoint_Backward;
    public Transform[] WheelPoints;
    public Transform UAVRoot; 
}
