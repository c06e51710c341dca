/// <summary>
/// Kinds of buff: the pickups (HP, Attack, SpeedUp through the Buff component), the timed states
/// with a countdown icon (God, Magnet, DoubleCrit, OneKill, SpeedUp_1, SpeedUp_2, Recover) and the
/// tips shown on pickup (LengthUp). RanDom marks the shared countdown icon when it is cleared.
/// </summary>
public enum BuffType
{
    God,
    Magnet,
    DoubleCrit,
    OneKill,
    SpeedUp,
    SpeedUp_1,
    SpeedUp_2,
    Recover,
    RanDom,
    HP,
    Attack,
    LengthUp
}
