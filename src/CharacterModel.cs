/*
 * Empty component with no fields or methods.
 */
using UnityEngine;
using Util;


public class CharacterModel : MonoBehaviour
{
}
