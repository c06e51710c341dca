using UnityEngine;

/// <summary>
/// The tutorial player's input: the same steering and driving as CharacterInputController, but
/// FirstGameGuid can hold the car still (CanMove false) while one of its dialogs is open.
/// </summary>
public class CharacterFirstInput : CharacterInputController
{
    public bool CanMove = true;

    public new void Move(Vector2 move)
    {
        if (CanMove)
        {
            base.Move(move);
        }
    }

    void Update()
    {
        if (CanMove)
        {
            chMotor.MoveForward();
        }
    }
}
