/*
 * Makes an agent wander by turning toward random yaw headings, holding each one for a random
 * interval, and on each reasoning step randomly decides whether spotting a resource or the player
 * gets checked first. EnterState resets the timer and keeps the current facing. Action eases the
 * rotation toward the target through the motor. Reason swaps trigger slots 1 and 2 before the base
 * evaluation. InitSpTrigger must run before Reason, or both slots receive null.
 */
using UnityEngine;
using DG.Tweening;
namespace AI.FSM
{
    public class PatrollingState : FSMState
    {
        //쉬는 시간
        float ChangeTime;
        float CurTime;
        Quaternion _TargetQt;

        //SawPlayerTrigger
        SawPlayerTrigger AttackTrigger;
        SawResourceTrigger EatResTrigger;
        public override void Init()
        {
            stateId = FSMStateID.Patrolling;
        }
        public void InitSpTrigger()
        {
            for (int i = 0; i < triggers.Count; i++)
            {
                // Matches the exact type only, so a subclass of either trigger is not picked up.
                if (triggers[i].GetType() == typeof(SawResourceTrigger))
                {
                    EatResTrigger = triggers[i] as SawResourceTrigger;
                }
                else if (triggers[i].GetType() == typeof(SawPlayerTrigger))
                {
                    AttackTrigger = triggers[i] as SawPlayerTrigger;
                }
            }
        }
        public override void EnterState(BaseFSM fsm)
        {
            CurTime = 0.0f;
            // Only the first interval uses the FSM's own range; later intervals come from the
            // fixed range below.
            ChangeTime = Random.Range(fsm.MinChangeMoveDur, fsm.ChangeMoveDur);
            _TargetQt = fsm.transform.rotation;
        }

        public override void ExitState(BaseFSM fsm)
        {
            
        }

        public override void Action(BaseFSM fsm)
        {
            fsm.transform.rotation = fsm.chMotor.GetLerpRotationAndCheckSpeedUp(fsm.transform.rotation, _TargetQt);

            CurTime += Time.deltaTime;
            if (CurTime > ChangeTime)
            {
                _TargetQt = Quaternion.Euler(0f, Random.Range(0, 360), 0f);
                CurTime = 0.0f;
                ChangeTime = Random.Range(0.1f, 2.5f);
            }
        }
        public override void Reason(BaseFSM fsm)
        {
            // The integer range gives 1 to 10. With EatResPer 0.3, values 1 to 3 win, so the
            // resource trigger is checked first about 30% of the time.
            if (Random.Range(1, 11) <= (fsm.EatResPer * 10f))
            {
                triggers[1] = EatResTrigger;
                triggers[2] = AttackTrigger;
            }
            else
            {
                triggers[1] = AttackTrigger;
                triggers[2] = EatResTrigger;
            }
            base.Reason(fsm);
        }
    }

}
