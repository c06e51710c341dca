using System;
using System.Collections.Generic;

namespace AI.FSM
{
	/// <summary>
	/// A state of BaseFSM: its triggers in the order they were added, and for each trigger the
	/// state it leads to.
	/// </summary>
	public abstract class FSMState
	{
		public FSMStateID stateId;

		public List<FSMTrigger> triggers;

		private Dictionary<FSMTriggerID, FSMStateID> map;

		public FSMState()
		{
			triggers = new List<FSMTrigger>();
			map = new Dictionary<FSMTriggerID, FSMStateID>();
			Init();
		}

		public abstract void Init();

		/// <summary>
		/// Maps triggerId to stateId. The first time a trigger id is added, an instance of the class
		/// AI.FSM.&lt;triggerId&gt;Trigger is created and appended to triggers; adding it again only
		/// changes where it leads.
		/// </summary>
		public void AddTrigger(FSMTriggerID triggerId, FSMStateID stateId)
		{
			if (!map.ContainsKey(triggerId))
			{
				Type type = Type.GetType(typeof(FSMTrigger).Namespace + "." + triggerId + "Trigger");
				triggers.Add((FSMTrigger)Activator.CreateInstance(type));
			}
			map[triggerId] = stateId;
		}

		/// <summary>
		/// The state triggerId leads to, or None when this state has no mapping for it.
		/// </summary>
		public FSMStateID GetOutPutState(FSMTriggerID triggerId)
		{
			FSMStateID stateId;
			if (map.TryGetValue(triggerId, out stateId))
			{
				return stateId;
			}
			return FSMStateID.None;
		}

		public abstract void EnterState(BaseFSM fsm);

		public abstract void ExitState(BaseFSM fsm);

		public abstract void Action(BaseFSM fsm);

		/// <summary>
		/// Asks the triggers in list order and changes state through the first that holds.
		/// </summary>
		public virtual void Reason(BaseFSM fsm)
		{
			for (int i = 0; i < triggers.Count; i++)
			{
				if (triggers[i].HandleTrigger(fsm))
				{
					fsm.ChangeActiveState(triggers[i].triggerId);
					return;
				}
			}
		}
	}
}
