namespace ActorBuffSystem
{
    public enum ActorBuffType
    {
        SpeedDown
    }

    /// <summary>
    /// What adding a buff does when one with the same ID is active (Buff.OverLayEffect): None and
    /// Overlay add the new one beside it, Refresh only resets the active one's time.
    /// </summary>
    public enum OverlayType
    {
        None,
        Refresh,
        Overlay
    }

    /// <summary>
    /// Continuous buffs act once in EffectBuff and are undone in FinishBuff; Interval buffs also
    /// call IntervalEffect every EffectTimeInterval seconds.
    /// </summary>
    public enum BuffContinueType
    {
        Continuous,
        Interval
    }

    /// <summary>
    /// How a buff ends in ActorBuff: when its Duration runs out, or when it is removed by ID.
    /// </summary>
    public enum BuffFinishType
    {
        TimeOut,
        Remove
    }
}
