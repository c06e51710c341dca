/*
 * Fires while the player is strictly within RoundMiddle. It compares squared distances, so a
 * RoundMiddle of 18 becomes 324 and no square root is needed.
 */
using UnityEngine;

namespace AI.FSM
{
	public class SawPlayerTrigger : FSMTrigger
	{


		public override void Init()
		{
			triggerId = FSMTriggerID.SawPlayer;

		}
		protected override bool Evaluate(BaseFSM fsm)
		{
			if ((fsm.TargetPlayer.position - fsm.transform.position).sqrMagnitude < (fsm.RoundMiddle * fsm.RoundMiddle))
			{
				return true;
			}
			return false;
		}
	}
}
