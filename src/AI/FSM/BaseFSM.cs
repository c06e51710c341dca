/*
 * Runs a finite state machine for one agent. Start finds the player and the sibling components,
 * builds the states through the virtual configfsm, and enters the default state. Each frame,
 * Update lets the current state act and then reason over its triggers. A trigger that fires comes
 * back through ChangeActiveState, which exits the old state and enters the state mapped to that
 * trigger. States and triggers read the public tuning fields, and SetAiLevel can overwrite them
 * from per-level config. FocusTarget, HitPointDir and SawPartsNum are shared values that triggers
 * write and states read.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace AI.FSM
{
	/// <summary>
	/// 定义FSM应有的属性和行为，每个具体的FSM类都从这个类继承而来,3D版代码
	/// </summary>
	public class BaseFSM : MonoBehaviour
	{
		/// <summary>
		/// Start replaces chStatus, ChBuff and chMotor with GetComponent results from the same
		/// object, so any inspector values are overwritten.
		/// </summary>
		[HideInInspector]
		public CharacterStatus chStatus;//角色当前状态
		public CharacterBuff ChBuff;
		[HideInInspector]
		public AnimationParameters animParams;
        public CharacterMotor chMotor;
        /// <summary>
        /// Fraction of the part count taken on entering EatPart; once the count falls to this
        /// share, EatPartState leaves. With 20 parts and 0.1 it leaves at 2 or fewer.
        /// </summary>
        public float LeftPartPer = 0.1f;
        public float ChangeMoveDur = 2.5f;
        public float MinChangeMoveDur = 0.5f;//移动转向最小时间间隔

        public float PatrollingAngle = 360f;
        public float EatResPer = 0.5f;
        /// <summary>
        /// HideState ignores a target with a chance derived from this value. Random.Range(1, 11)
        /// gives 1 to 10, and rolls above HidePer*10 skip turning, so 0.7 skips on 8, 9 or 10,
        /// three times in ten.
        /// </summary>
        public float HidePer = 0.7f;

        /// <summary>
        /// RoundInner is the length of the border rays and the radius of the empty-resource check.
        /// RoundMiddle is the search radius for parts and resources and the player detection range.
        /// </summary>
        public float RoundInner = 12;
        public float RoundMiddle = 18;
        public float RoundOut = 25;

        /// <summary>
        /// Hide ends once accumulated travel exceeds HideDistance. HideAngle bounds the random yaw
        /// added to the turn-away heading.
        /// </summary>
        public float HideDistance = 10;
        public float HideAngle = 20;

        /// <summary>
        /// AttackInterval is the number of seconds between re-aims. AttackDistance is the travel
        /// after which Attacking ends. AttackPlayerDis is how far ahead of the player's facing the
        /// aim point lies.
        /// </summary>
        public float AttackInterval = 2;
        public float AttackDistance = 20;
        public float AttackPlayerDis = 5;

		private List<FSMState> allState;

        public Transform TargetPlayer;
        public Transform FocusTarget;
        /// <summary>
        /// Bit flags from SawBorderTrigger saying which of its three rays hit. HideState picks its
        /// turn range from bits 2 and 4.
        /// </summary>
        public int HitPointDir;
        /// <summary>
        /// Part count recorded by SawPartTrigger. EatPartState copies it on entry as the baseline
        /// for LeftPartPer.
        /// </summary>
        public int SawPartsNum;
        private FSMState currentState;

        /// <summary>
        /// Public copy of currentState.stateId, updated on every state change.
        /// </summary>
        public FSMStateID currentSateId;

        public FSMStateID defaultStateId = FSMStateID.Patrolling;

        private FSMState defaultState;

        public bool UseStu = false;

		private void InitDefaultState()
		{
            // Find returns null when no added state has defaultStateId, and the next line then
            // throws, so configfsm must add that state.
            defaultState = allState.Find(p => p.stateId == defaultStateId);
			currentState = defaultState;
			currentSateId = currentState.stateId;
			currentState.EnterState(this);
		}

        public void SetAiLevel(int level)
        {
            // Each key is passed together with the field's current value, and the returned value
            // overwrites the field. Only the fields listed here are affected.
            RoundInner = Singleton<GetAIConfig>.Instance.GetConfig(level, "RoundInner", RoundInner);
            RoundMiddle = Singleton<GetAIConfig>.Instance.GetConfig(level, "RoundMiddle", RoundMiddle);
            RoundOut = Singleton<GetAIConfig>.Instance.GetConfig(level, "RoundOut", RoundOut);

            HideDistance = Singleton<GetAIConfig>.Instance.GetConfig(level, "HideDistance", HideDistance);
            HideAngle = Singleton<GetAIConfig>.Instance.GetConfig(level, "HideAngle", HideAngle);

            AttackInterval = Singleton<GetAIConfig>.Instance.GetConfig(level, "AttackInterval", AttackInterval);
            AttackDistance = Singleton<GetAIConfig>.Instance.GetConfig(level, "AttackDistance", AttackDistance);
            AttackPlayerDis = Singleton<GetAIConfig>.Instance.GetConfig(level, "AttackPlayerDis", AttackPlayerDis);

            LeftPartPer = Singleton<GetAIConfig>.Instance.GetConfig(level, "LeftPartPer", LeftPartPer);
            ChangeMoveDur = Singleton<GetAIConfig>.Instance.GetConfig(level, "ChangeMoveDur", ChangeMoveDur);
            MinChangeMoveDur = Singleton<GetAIConfig>.Instance.GetConfig(level, "MinChangeMoveDur", MinChangeMoveDur);

            PatrollingAngle = Singleton<GetAIConfig>.Instance.GetConfig(level, "PatrollingAngle", PatrollingAngle);
            EatResPer = Singleton<GetAIConfig>.Instance.GetConfig(level, "EatResPer", EatResPer);
            HidePer = Singleton<GetAIConfig>.Instance.GetConfig(level, "HidePer", HidePer);
        }


		public void Awake()
		{
			// Created in Awake so the list exists before Start calls configfsm or anything else
			// calls AddState.
			allState = new List<FSMState> ();
        }
		public void Start()
		{
			// Needs an object named Player in the scene; without one, Find returns null and
			// .transform throws.
			TargetPlayer = GameObject.Find("Player").transform;
            ChBuff = GetComponent<CharacterBuff>();
            chStatus = GetComponent<CharacterStatus>();
            chMotor = GetComponent<CharacterMotor>();

			// States must be configured before InitDefaultState searches allState.
			configfsm();
			InitDefaultState();
        }
		public void Update()
		{
			if (currentState != null) 
			{	
				// Action runs before Reason. A transition fired in Reason calls the new state's
				// EnterState at once, but its first Action runs next frame.
				currentState.Action (this);
				currentState.Reason (this);
			}

            // The motor moves forward every frame whatever the state, so states steer only by
            // rotation.
            chMotor.MoveForward();
        }

		public void AddState(FSMState state)
		{
			// States are unique by stateId. Adding a second state with an existing id is ignored,
			// and the first one stays.
			if (!allState.Exists (p => p.stateId == state.stateId)) 
			{
				allState.Add (state);
			}
		}

		public void DeleteState(FSMState state)
		{
			if (allState.Exists (p => p.stateId == state.stateId)) 
			{
				allState.Remove (state);
			}
		}		

		public void ChangeActiveState(FSMTriggerID triggerId)
		{
			// Nothing happens before InitDefaultState has run.
			if( currentState == null ) return;

			FSMStateID stateId = currentState.GetOutPutState(triggerId);
			// A None result leaves the current state in place without calling ExitState.
			if (stateId == FSMStateID.None) return;

			currentState.ExitState(this);

			// Default resolves to the state cached at startup instead of being looked up by id.
			if (stateId == FSMStateID.Default) 
			{
				currentState = defaultState;
			} 
			else 
			{
				// Any other id is looked up in allState. An id that was never added gives null,
				// and the next line throws.
				currentState = allState.Find (p => p.stateId == stateId);
			}
			currentSateId = currentState.stateId;
			currentState.EnterState(this);
		}

		/// <summary>
		/// Default transition table. Patrolling goes to Hide on SawBorder, Attacking on SawPlayer
		/// and EatResource on SawResource. EatPart, EatResource and Attacking go to Hide on
		/// SawBorder and back to Patrolling on LessPart, LessResource or MoveEnough. Hide returns
		/// to Patrolling on FarEnough.
		/// </summary>
		public virtual void configfsm()
		{
			PatrollingState s1 = new PatrollingState ();
			s1.AddTrigger (FSMTriggerID.SawBorder, FSMStateID.Hide);
			s1.AddTrigger (FSMTriggerID.SawPlayer, FSMStateID.Attacking);
			s1.AddTrigger (FSMTriggerID.SawResource, FSMStateID.EatResource);
			s1.InitSpTrigger();

			EatPartState s2 = new EatPartState ();
            s2.AddTrigger(FSMTriggerID.SawBorder, FSMStateID.Hide);
            s2.AddTrigger(FSMTriggerID.LessPart, FSMStateID.Patrolling);

			EatResourceState s3 = new EatResourceState ();
            s3.AddTrigger(FSMTriggerID.SawBorder, FSMStateID.Hide);
            s3.AddTrigger(FSMTriggerID.LessResource, FSMStateID.Patrolling);

			AttackingState s4 = new AttackingState ();
			s4.AddTrigger (FSMTriggerID.SawBorder, FSMStateID.Hide);
			s4.AddTrigger (FSMTriggerID.MoveEnough, FSMStateID.Patrolling);

			HideState s5 = new HideState ();
			s5.AddTrigger (FSMTriggerID.FarEnough, FSMStateID.Patrolling);

			//下面需要每个FSM不一样
			AddState (s1);
			AddState (s2);
			AddState (s3);
			AddState (s4);
			AddState (s5);
		}

        /// <summary>
        /// Alternative table where SawPart leads from Patrolling, EatResource and Attacking into
        /// EatPart. Here Patrolling has no SawBorder or SawPlayer transition.
        /// </summary>
        public virtual void configfsmStu()
        {
            PatrollingState s1 = new PatrollingState();
            s1.AddTrigger(FSMTriggerID.SawPart, FSMStateID.EatPart);
            s1.AddTrigger(FSMTriggerID.SawResource, FSMStateID.EatResource);

            EatPartState s2 = new EatPartState();
            s2.AddTrigger(FSMTriggerID.SawBorder, FSMStateID.Hide);
            s2.AddTrigger(FSMTriggerID.LessPart, FSMStateID.Patrolling);

            EatResourceState s3 = new EatResourceState();
            s3.AddTrigger(FSMTriggerID.SawPart, FSMStateID.EatPart);
            s3.AddTrigger(FSMTriggerID.LessResource, FSMStateID.Patrolling);

            AttackingState s4 = new AttackingState();
            s4.AddTrigger(FSMTriggerID.SawPart, FSMStateID.EatPart);
            s4.AddTrigger(FSMTriggerID.MoveEnough, FSMStateID.Patrolling);

            HideState s5 = new HideState();
            s5.AddTrigger(FSMTriggerID.FarEnough, FSMStateID.Patrolling);

            //下面需要每个FSM不一样
            AddState(s1);
            AddState(s2);
            AddState(s3);
            AddState(s4);
            AddState(s5);
        }

        public void StartFSM()
        {
            // Toggling enabled starts or stops Unity's calls to Update, which pauses both the
            // state logic and forward movement. The current state is kept.
            enabled = true;
        }

        public void Stop()
        {
            enabled = false;
        }
    }
}
