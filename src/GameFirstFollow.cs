/*
 * Camera follow for the tutorial; all behaviour is inherited from CameraFollow.
 */
using UnityEngine;

public class GameFirstFollow : CameraFollow
{
    
}
