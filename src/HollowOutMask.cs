using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guide's dimming overlay, with its hole over target, the control the guide points at. Its
/// colour's alpha (faded by the guide) is how dark the overlay is.
/// </summary>
public class HollowOutMask : MaskableGraphic
{
    public RectTransform target;
}
