/*
 * Side flag read by TailController to choose which clip plays.
 */
using UnityEngine;

public class TailItem : MonoBehaviour
{
    public bool IsLeft;
}
