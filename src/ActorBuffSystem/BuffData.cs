/*
 * Plain data holder for one buff: its ID, its overlay, continue and finish kinds, and its timing
 * values.
 */
namespace ActorBuffSystem
{
    public  class BuffData
    {
        public int ID;
        public OverlayType OverlayType;
        public BuffContinueType ContinueType;
        public BuffFinishType FinishType;
        public float MaxDuration;
        public float Duration;
        public float EffectTimeInterval;
    }
}
