using UnityEngine;

/// <summary>
/// Raised by PressButton every frame it is held, with the finger's move since the last frame.
/// </summary>
public delegate void OnPress(Vector2 delta);
