using UnityEngine;

/// <summary>
/// Raised when a tip window closes, with the window's GameObject.
/// </summary>
public delegate void CloseCallBack(GameObject closed);
