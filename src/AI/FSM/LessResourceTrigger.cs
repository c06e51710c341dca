/*
 * Fires when OverlapSphere of radius RoundInner on layer 13 finds nothing, so EatResource ends
 * once no resources remain near the agent.
 */
using UnityEngine;

namespace AI.FSM
{
    public class LessResourceTrigger : FSMTrigger
    {
        Collider[] colliders;
        public override void Init()
        {
            triggerId = FSMTriggerID.LessResource;


        }

        protected override bool Evaluate(BaseFSM fsm)
        {
            colliders = Physics.OverlapSphere(fsm.transform.position, fsm.RoundInner, 1 << 13);
            return colliders.Length == 0;
        }
    }
}
