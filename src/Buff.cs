using UnityEngine;

/// <summary>
/// A buff pickup on the map; CharacterBuff.EffectBuff applies its buffType to the car that eats it.
/// </summary>
public class Buff : MonoBehaviour
{
    public BuffType buffType;
}
