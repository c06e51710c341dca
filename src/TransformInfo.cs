/*
 * Stores position, angles and scale, with scale defaulting to 0.7 on each axis.
 */
using UnityEngine;

public class TransformInfo {
    public Vector3 pos;
    public Vector3 angle;
    public Vector3 scale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
    public int beUsed;
    private static float scaleFactor = 0.7f;
    public static bool Equal(TransformInfo t1, TransformInfo t2) {
        // Only positions are compared, using Unity's approximate Vector3 equality.
        return t1.pos == t2.pos;
    }
}
