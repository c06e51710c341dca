/*
 * Sums the distance reported by AttackingState and fires once the total strictly exceeds
 * AttackDistance. AttackingState zeroes the total on each entry.
 */
namespace AI.FSM
{
	public class MoveEnoughTrigger : FSMTrigger
	{
		public float NowTotalDistance;

		public override void Init()
		{
			triggerId = FSMTriggerID.MoveEnough;

		}
		public void DistanceChange(float dis)
		{
			NowTotalDistance += dis;
		}

		protected override bool Evaluate(BaseFSM fsm)
		{
			if (NowTotalDistance > fsm.AttackDistance)
			{
				return true;
			}
			return false;
		}
	}
}
