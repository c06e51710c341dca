/*
 * Fires when more than five colliders on layer 9 lie within RoundMiddle. It stores their count in
 * SawPartsNum and the nearest one in FocusTarget for EatPartState.
 */
using UnityEngine;

namespace AI.FSM
{
	public class SawPartTrigger : FSMTrigger
	{
		private Collider[] colliders;
		public override void Init()
		{
			this.triggerId = FSMTriggerID.SawPart;
		}

		protected override bool Evaluate(BaseFSM fsm)
		{
			colliders = Physics.OverlapSphere(fsm.transform.position, fsm.RoundMiddle, 1 << 9);
			// Five or fewer colliders, for example exactly 5, leave SawPartsNum and FocusTarget
			// untouched.
			if (colliders.Length > 5)
			{
				fsm.SawPartsNum = colliders.Length;
				Transform nearC = colliders[0].transform;
                for (int i = 1; i < colliders.Length; i++)
                {
                    if ((colliders[i].transform.position - fsm.transform.position).sqrMagnitude < (nearC.position - fsm.transform.position).sqrMagnitude)
                    {
                        nearC = colliders[i].transform;
                    }
                }
				fsm.FocusTarget = nearC;

				return true;
			}
			return false;
		}
	}
}
