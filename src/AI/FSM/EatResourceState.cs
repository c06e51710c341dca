/*
 * Steers toward FocusTarget. Once the target is within 0.5 units or deactivated, it picks the
 * nearest collider on layer 13 within RoundMiddle that DuQuanManager.CheckInDu does not flag. It
 * has no Reason override, so it leaves only through its configured triggers.
 */
using UnityEngine;
using DG.Tweening;

namespace AI.FSM
{
	public class EatResourceState : FSMState
	{
        
		Collider[] colliders;
		private Quaternion _TargetQt;
		private Vector3 tarDir;
		public override void Init()
		{
			this.stateId = FSMStateID.EatResource;
		}

		public override void EnterState(BaseFSM fsm)
		{
            GetTargetRotation(fsm);
        }

		public override void ExitState(BaseFSM fsm)
		{
        }

		void GetTargetRotation(BaseFSM fsm)
		{
			tarDir = fsm.FocusTarget.transform.position - fsm.transform.position;
			tarDir.y = 0f;
			// Falls back to the current facing when the flattened direction is zero, since
			// LookRotation needs a non-zero vector.
			tarDir = tarDir == Vector3.zero ? fsm.transform.forward : tarDir;
			_TargetQt = Quaternion.LookRotation(tarDir, new Vector3(0, 1, 0));
		}

		public override void Action(BaseFSM fsm)
		{
			GetTargetRotation(fsm);

			fsm.transform.rotation = fsm.chMotor.GetLerpRotationAndCheckSpeedUp(fsm.transform.rotation, _TargetQt);
			if (!fsm.FocusTarget.gameObject.activeSelf || (fsm.transform.position - fsm.FocusTarget.position).sqrMagnitude < (0.5f*0.5f))
			{
				colliders = Physics.OverlapSphere(fsm.transform.position, fsm.RoundMiddle, 1 << 13);//Res
				// Filtering may leave no colliders. Then FocusTarget stays as it was, and the
				// check repeats next frame.
				colliders = CollectionHelper.FindAll(colliders, c => !MonoSingleton_OnlyGM<DuQuanManager>.instance.CheckInDu(c.transform.position));
				if (colliders != null && colliders.Length!=0)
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
				}
			}
		}



	}
}
