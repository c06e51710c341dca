using UnityEngine;

/// <summary>
/// Character events: the status of the car concerned and the transform that raised the event
/// (CharacterEvent hands its own model transform).
/// </summary>
public delegate void CrashCallBack(CharacterStatus chStatus, Transform target);

public delegate void DieEvent(CharacterStatus chStatus, Transform target);

public delegate void ReBirthEvent(CharacterStatus chStatus, Transform target);
