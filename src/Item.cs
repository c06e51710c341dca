using UnityEngine;

/// <summary>
/// Settings of a pickup prefab: the length it gives when eaten (scene items), whether a part gives
/// attack rather than HP, whether eating it shakes the camera, and how many of it ItemManager
/// spawns per map (MinNum to MaxNum, before its density scale).
/// </summary>
public class Item : MonoBehaviour
{
    public int GivenLength;
    public bool GiveAttack;
    public bool ShowCrashEffect;
    public int MinNum;
    public int MaxNum;
}
