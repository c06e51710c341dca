/*
 * Holds the serializable set of animation names and the Attacking state. Attacking heads for a
 * point ahead of the player and re-aims every AttackInterval seconds. It passes each frame's
 * travel to its MoveEnough trigger through a delegate that is subscribed on entry and removed on
 * exit.
 */
using DG.Tweening;
using UnityEngine;

namespace AI.FSM {
	/// <summary>
	/// Default animation names, editable per agent in the inspector.
	/// </summary>
	[System.Serializable]
	public class AnimationParameters {
		//普通动画
		public string Idle = "idle";
		public string Dead = "dead";
		public string Run = "run";
		public string FightIdle = "fightIdle";

		//恶魔动画
		public string Attack = "attack";
		public string Walk = "walk";
	}

    public class AttackingState : FSMState
    {
        private MoveEnoughTrigger _MoveEnoughTrigger;
        public AttackDistanceChange attackDistanceChange;
        public Vector3 curPoint;
        private Quaternion _TargetQt;
        private Vector3 tarDir;
        public float ResetTime;
        public override void Init()
        {
            this.stateId = FSMStateID.Attacking;
        }

        public override void EnterState(BaseFSM fsm)
        {
            curPoint = fsm.transform.position;
            // Needs a MoveEnough trigger added to this state; without one the cast gives null and
            // the next line throws.
            _MoveEnoughTrigger = triggers.Find(t => t.triggerId == FSMTriggerID.MoveEnough) as MoveEnoughTrigger;
            _MoveEnoughTrigger.NowTotalDistance = 0;
            // Subscribed here and removed in ExitState, so the trigger counts only the distance
            // travelled during this visit.
            attackDistanceChange += _MoveEnoughTrigger.DistanceChange;
            GetTargetRotation(fsm);
        }

        void GetTargetRotation(BaseFSM fsm)
        {
            // Example: with the player at the origin facing +z and AttackPlayerDis 5, the aim
            // point is (0, 0, 5); the y component is then flattened.
            tarDir = fsm.TargetPlayer.position + fsm.TargetPlayer.forward * fsm.AttackPlayerDis - fsm.transform.position;
            tarDir.y = 0f;
            _TargetQt = Quaternion.LookRotation(tarDir, new Vector3(0, 1, 0));
        }

        public override void ExitState(BaseFSM fsm)
        {
            attackDistanceChange -= _MoveEnoughTrigger.DistanceChange;
        }

        public override void Action(BaseFSM fsm)
        {
            fsm.transform.rotation = fsm.chMotor.GetLerpRotationAndCheckSpeedUp(fsm.transform.rotation, _TargetQt);

            // The aim is refreshed only every AttackInterval seconds. In between, the agent keeps
            // turning toward the point chosen at the last refresh.
            ResetTime += Time.deltaTime;
            if (ResetTime > fsm.AttackInterval)
            {
                ResetTime = 0;
                GetTargetRotation(fsm);
            }
            // Reports the distance moved since the previous frame, then stores the current
            // position for the next frame.
            attackDistanceChange(Vector3.Distance(fsm.transform.position, curPoint));
            curPoint = fsm.transform.position;
        }
    }
}
