/*
 * Dead only sets its id in Init; entering, leaving and acting do nothing.
 */
using UnityEngine;

namespace AI.FSM
{
	public class DeadState : FSMState
	{

		public override void Init()
		{
			this.stateId = FSMStateID.Dead;
		}
		public override void EnterState(BaseFSM fsm)
		{
        }

		public override void ExitState(BaseFSM fsm)
		{

		}

		public override void Action(BaseFSM fsm)
		{

		}

	}
}
