/*
 * Never fires, because EatPartState raises LessPart itself from its Reason override.
 */
using UnityEngine;

namespace AI.FSM
{
	public class LessPartTrigger : FSMTrigger
	{
		public override void Init()
		{
			this.triggerId = FSMTriggerID.LessPart;

		}

		protected override bool Evaluate(BaseFSM fsm)
		{
			return false;
		}
	}
}
