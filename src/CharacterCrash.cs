/*
 * Abstract component base that only holds a CrashCall callback.
 */
using UnityEngine;

public abstract class CharacterCrash : MonoBehaviour
{
    public CrashCallBack CrashCall;
}
