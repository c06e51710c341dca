using UnityEngine;

/// <summary>
/// Raised by a BuffCutDown icon when its time runs out, with the icon's transform and its buff.
/// </summary>
public delegate void BuffTimesUp(Transform buffIcon, BuffType buffType);
