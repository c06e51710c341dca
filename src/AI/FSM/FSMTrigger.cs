namespace AI.FSM
{
	/// <summary>
	/// A condition of a state. The subclass sets triggerId in Init and decides in Evaluate.
	/// </summary>
	public abstract class FSMTrigger
	{
		public FSMTriggerID triggerId;

		public FSMTrigger()
		{
			Init();
		}

		public abstract void Init();

		protected abstract bool Evaluate(BaseFSM fsm);

		/// <summary>
		/// What FSMState asks each frame: true when the trigger holds for this fsm.
		/// </summary>
		public bool HandleTrigger(BaseFSM fsm)
		{
			return Evaluate(fsm);
		}
	}
}
