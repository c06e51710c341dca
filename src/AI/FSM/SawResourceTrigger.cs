/*
 * Fires when a layer 13 collider within RoundMiddle is not flagged by DuQuanManager.CheckInDu, and
 * sets FocusTarget to the nearest such collider for EatResourceState to steer toward.
 */
using UnityEngine;
namespace AI.FSM
{
	public class SawResourceTrigger : FSMTrigger
	{
		Collider[] colliders;

		public override void Init()
		{
			triggerId = FSMTriggerID.SawResource;

		}

		protected override bool Evaluate(BaseFSM fsm)
		{
			colliders = Physics.OverlapSphere(fsm.transform.position, fsm.RoundMiddle, 1 << 13);
			colliders = CollectionHelper.FindAll(colliders, c => !MonoSingleton_OnlyGM<DuQuanManager>.instance.CheckInDu(c.transform.position));
			// FocusTarget is written only when the check succeeds, so a miss keeps the previous
			// target.
			if (colliders != null && colliders.Length != 0)
			{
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
