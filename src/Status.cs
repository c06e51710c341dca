/*
 * An empty abstract MonoBehaviour base with no members.
 */
using UnityEngine;
using DG.Tweening;

public abstract class Status : MonoBehaviour
{

}
