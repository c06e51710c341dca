namespace AI.FSM
{
	/// <summary>
	/// Ids of the states. None is what a state answers for a trigger it has no mapping for;
	/// Default sends the machine back to its default state.
	/// </summary>
	public enum FSMStateID
	{
		None,
		Default,
		Patrolling,
		Hide,
		Attacking,
		EatResource,
		EatPart,
		Dead
	}

	/// <summary>
	/// Ids of the triggers. Each name with "Trigger" appended is the trigger class that
	/// FSMState.AddTrigger creates.
	/// </summary>
	public enum FSMTriggerID
	{
		SawBorder,
		SawPlayer,
		SawResource,
		SawPart,
		LessPart,
		LessResource,
		MoveEnough,
		FarEnough
	}

	/// <summary>
	/// Carries the distance moved since the last frame to the trigger that sums it.
	/// </summary>
	public delegate void AttackDistanceChange(float dis);

	public delegate void HideDistanceChange(float dis);
}
