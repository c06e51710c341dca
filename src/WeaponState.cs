/*
 * Flag on a weapon prefab telling Weapon.BuildModel to use the second mount.
 */
using UnityEngine;

public class WeaponState : MonoBehaviour
{
    public bool Back;
}
