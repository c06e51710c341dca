/*
 * Casts three parallel rays of length RoundInner along the agent's forward axis against layers 11
 * and 12: one from the centre and one 0.8 units to each side. On an accepted hit it records which
 * rays hit in HitPointDir and points FocusTarget at the hit collider, which HideState then turns
 * away from.
 */
using UnityEngine;

namespace AI.FSM
{
	public class SawBorderTrigger : FSMTrigger
	{
		RaycastHit Hit;

		public override void Init()
		{
			triggerId = FSMTriggerID.SawBorder;
		}

		protected override bool Evaluate(BaseFSM fsm)
		{
			RaycastHit hit, hitL, hitR;
			bool hasHit = Physics.Raycast(fsm.transform.position, fsm.transform.forward, out hit, fsm.RoundInner, 1 << 11 | 1 << 12);
			bool hasHitL = Physics.Raycast(fsm.transform.position + fsm.transform.right * 0.8f, fsm.transform.forward, out hitL, fsm.RoundInner, 1 << 11 | 1 << 12);
			bool hasHitR = Physics.Raycast(fsm.transform.position + fsm.transform.right * -0.8f, fsm.transform.forward, out hitR, fsm.RoundInner, 1 << 11 | 1 << 12);
			if (hasHit || hasHitL || hasHitR)
			{
				// Centre hit gives 1. The ray offset by -0.8 along right sets the value to 2,
				// dropping the centre bit. The ray offset by +0.8 adds 4, and its target wins
				// FocusTarget. Example: all three rays hit gives 6.
				fsm.HitPointDir = 0;
				Transform target;
				if (hasHit)
				{
                    target = hit.collider.transform;
                    //不追逐自己路径点球
                    if (target.CompareTag("Enemy") && target.GetComponent<PathPoint>().Owner == fsm.transform || (!target.CompareTag("Border") && !target.CompareTag("DuQi")) && fsm.chStatus.IsInSkillGod)
                    {
                        return false;
                    }
					fsm.HitPointDir++;
					fsm.FocusTarget = hit.collider.transform;
				}
				if (hasHitR)
				{
                    target = hitR.collider.transform;

                    if (target.CompareTag("Enemy") && target.GetComponent<PathPoint>().Owner == fsm.transform || (!target.CompareTag("Border") && !target.CompareTag("DuQi")) && fsm.chStatus.IsInSkillGod)
                    {
                        return false;
                    }
                    fsm.HitPointDir = 2;
					fsm.FocusTarget = hitR.collider.transform;
				}
				if (hasHitL)
				{
                    target = hitL.collider.transform;

                    if (target.CompareTag("Enemy") && target.GetComponent<PathPoint>().Owner == fsm.transform || (!target.CompareTag("Border") && !target.CompareTag("DuQi")) && fsm.chStatus.IsInSkillGod)
                    {
                        return false;
                    }
                    fsm.HitPointDir += 4;
					fsm.FocusTarget = hitL.collider.transform;
				}
				return true;
			}
			return false;
		}
	}
}
