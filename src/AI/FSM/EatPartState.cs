/*
 * Steers the agent toward FocusTarget every frame. When the target is reached or deactivated, it
 * rescans nearby colliders and retargets the nearest one. It raises LessPart itself once the
 * latest scan count falls to LeftPartPer of the count SawPartTrigger recorded.
 */
using UnityEngine;

namespace AI.FSM
{
	public class EatPartState : FSMState
	{
		/// <summary>
		/// Starts at fsm.SawPartsNum and is refreshed only by the rescan in Action.
		/// </summary>
		private int NowPartsNum;
		Collider[] colliders;

		private Quaternion _TargetQt;
		public override void Init()
		{
			this.stateId = FSMStateID.EatPart;
		}

		public override void EnterState(BaseFSM fsm)
		{
			NowPartsNum = fsm.SawPartsNum;
            GetTargetRotation(fsm);
        }

		public override void ExitState(BaseFSM fsm)
		{
        }

        void GetTargetRotation(BaseFSM fsm)
        {
			Vector3 tarDir = fsm.FocusTarget.position - fsm.transform.position;
			tarDir.y = 0f;
			// LookRotation needs a non-zero direction, so the current heading is kept when
			// the target is straight above, below or on the spot.
			if (tarDir == Vector3.zero)
			{
				tarDir = fsm.transform.forward;
			}
            this._TargetQt = Quaternion.LookRotation(tarDir, new Vector3(0, 1, 0));
        }

		public override void Action(BaseFSM fsm)
		{
			GetTargetRotation(fsm);

			fsm.transform.rotation = fsm.chMotor.GetLerpRotationAndCheckSpeedUp(fsm.transform.rotation, _TargetQt);
			// Arrival is tested on squared distance, here within 0.6 units.
			if (!fsm.FocusTarget.gameObject.activeSelf || (fsm.transform.position - fsm.FocusTarget.position).sqrMagnitude < (0.6f * 0.6f))
			{
				colliders = Physics.OverlapSphere(fsm.transform.position, fsm.RoundMiddle, 1 << 13);
				NowPartsNum = colliders.Length;
                if (colliders.Length != 0)
				{
					Transform nearC = colliders[0].transform;
					// Linear scan that keeps the collider closest by squared distance; on a tie
					// the earlier collider stays.
					for (int i = 1; i < colliders.Length; i++)
					{
						if ((colliders[i].transform.position - fsm.transform.position).sqrMagnitude < (nearC.position - fsm.transform.position).sqrMagnitude)
						{
							nearC = colliders[i].transform;
						}
					}
                    fsm.FocusTarget = nearC;
				}
			}
		}

		public override void Reason(BaseFSM fsm)
		{
			base.Reason(fsm);
			// Example: SawPartsNum 20 and LeftPartPer 0.1 give 2, so the state leaves when 2 or
			// fewer remain.
			if (NowPartsNum <= fsm.SawPartsNum * fsm.LeftPartPer)
			{
				fsm.ChangeActiveState(FSMTriggerID.LessPart);
			}
		}
	}
}
