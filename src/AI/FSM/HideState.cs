/*
 * Turns the agent away from a detected border and counts how far it moves, passing the distance to
 * its FarEnough trigger until HideDistance is exceeded. On entry it may choose to ignore the
 * target, in which case it only counts distance and does not steer. The heading is the reverse of
 * the entry heading plus a random yaw whose range comes from the ray bits in HitPointDir.
 */
using UnityEngine;
using DG.Tweening;

namespace AI.FSM
{
	public class HideState : FSMState
	{
		private bool ignore;
		private FarEnoughTrigger farTrigger;
        private Quaternion _HideQt;
		private Vector3 curPoint;
		public HideDistanceChange DistanceChange;
		public override void Init()
		{
			this.stateId = FSMStateID.Hide;
		}

		public override void EnterState(BaseFSM fsm)
		{
			ignore = false;
			curPoint = fsm.transform.position;
			//距离较远的东西较不容易受到影响
			if (fsm.FocusTarget.gameObject.layer != 12 && Random.Range(1, 11) > fsm.HidePer*10)//HideBorder
			{
				ignore = true;
			}
            // Bit 2 alone limits the yaw to [-HideAngle, 0] and bit 4 alone to [0, HideAngle].
            // Both bits, or neither, allow the full ±HideAngle.
            if ((fsm.HitPointDir & 2) == 2)
            {
                if ((fsm.HitPointDir & 4) == 4)
                    _HideQt = Quaternion.LookRotation(fsm.transform.forward * -1) * Quaternion.Euler(0, Random.Range(-fsm.HideAngle, fsm.HideAngle), 0);
                else
                    _HideQt = Quaternion.LookRotation(fsm.transform.forward * -1) * Quaternion.Euler(0, Random.Range(-fsm.HideAngle, 0), 0);
            }
            else
            {
                if ((fsm.HitPointDir & 4) == 4)
                    _HideQt = Quaternion.LookRotation(fsm.transform.forward * -1) * Quaternion.Euler(0, Random.Range(0, fsm.HideAngle), 0);
                else
                    _HideQt = Quaternion.LookRotation(fsm.transform.forward * -1) * Quaternion.Euler(0, Random.Range(-fsm.HideAngle, fsm.HideAngle), 0);
            }
            
			// Needs a FarEnough trigger on this state. The counter is reset and subscribed for
			// this visit, and unsubscribed in ExitState.
			farTrigger = triggers.Find(t => t.triggerId == FSMTriggerID.FarEnough) as FarEnoughTrigger;
			farTrigger.NowTotalDistance = 0;
			DistanceChange += farTrigger.DistanceChange;
		}

		public override void ExitState(BaseFSM fsm)
		{
			DistanceChange -= farTrigger.DistanceChange;
		}

		public override void Action(BaseFSM fsm)
		{
            //直接冒头
            if (!ignore)
            {
                fsm.transform.rotation = fsm.chMotor.GetLerpRotationAndCheckSpeedUp(fsm.transform.rotation, _HideQt);
            }
            DistanceChange(Vector3.Distance(fsm.transform.position, curPoint));
			curPoint = fsm.transform.position;
		}
	}
}
