using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guide's dimming overlay. It covers the screen except a hole over target, the control the
/// guide points at; with no target it covers everything. Its colour's alpha (faded by the guide)
/// is how dark the overlay is.
/// </summary>
public class HollowOutMask : MaskableGraphic
{
    public RectTransform target;

    /// <summary>
    /// The overlay takes a tap everywhere but in the hole, so only the highlighted control can be
    /// pressed. The hole is target's rectangle at its screen position and scale.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        if (target == null)
        {
            return true;
        }
        Vector3 centre = target.position;
        Vector3 scale = target.lossyScale;
        bool inHole = Mathf.Abs(screenPoint.x - centre.x) <= target.sizeDelta.x * scale.x / 2
            && Mathf.Abs(screenPoint.y - centre.y) <= target.sizeDelta.y * scale.y / 2;
        return !inHole;
    }
}
