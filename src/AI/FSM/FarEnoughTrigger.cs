/*
 * Accumulates the travel distance fed in by HideState and fires once the total strictly exceeds
 * HideDistance. HideState resets the total to zero on entry.
 */
namespace AI.FSM
{
	public class FarEnoughTrigger : FSMTrigger
	{
		public float NowTotalDistance;

		public override void Init()
		{
			this.triggerId = FSMTriggerID.FarEnough;
		}

		public void DistanceChange(float dis)
		{
			this.NowTotalDistance += dis;
		}

		protected override bool Evaluate(BaseFSM fsm)
		{
			if (NowTotalDistance > fsm.HideDistance)
			{
				return true;
			}
			return false;
		}
	}
}
