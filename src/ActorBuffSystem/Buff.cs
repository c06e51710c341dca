/*
 * Base class for timed effects on a character. SetBuffData attaches the data. OnTick counts
 * Duration down, fires IntervalEffect on a period for interval buffs, and sets IsFinish when
 * Duration runs out. Applying and removing the effect are left to subclasses through EffectBuff
 * and FinishBuff, which OnTick never calls.
 */
using UnityEngine;

namespace ActorBuffSystem
{
    public abstract class Buff
    {
        public ActorBuffType BuffType;
        protected BuffData _BuffData;
        public int ID { get { return _BuffData.ID; } }
        public BuffData BuffData { get { return _BuffData; } }
        protected float _NextEffectLeftTime;
        public bool IsFinish;
        public virtual void SetBuffData(BuffData buffData)
        {
            _BuffData = buffData;
        }

        public bool OverLayEffect(BuffData buffData)
        {
            // Refresh restarts the existing buff at MaxDuration and returns false; every other
            // overlay type returns true without changing anything.
            if (buffData.OverlayType == OverlayType.Refresh)
            {
                _BuffData.Duration = _BuffData.MaxDuration;
                return false;
            }
            else if (buffData.OverlayType == OverlayType.Overlay)
            {
                return true;
            }
            else
                return true;
        }

        public virtual void OnTick(float time)
        {
            if (IsFinish)
                return;
            // Duration is decremented on _BuffData itself.
            _BuffData.Duration -= time;
            if (_BuffData.ContinueType == BuffContinueType.Interval)
            {
                //计算下次效果时间
                _NextEffectLeftTime -= time;
                // Example with interval 1 and ticks of 0.3: the counter starts at 0 unless a
                // subclass sets it, so the first tick fires. Then it runs 0.7, 0.4, 0.1, and the
                // fifth tick reaches -0.2 and fires. The overshoot is dropped on reset.
                if (_NextEffectLeftTime <= 0)
                {
                    _NextEffectLeftTime = _BuffData.EffectTimeInterval;
                    IntervalEffect();
                }
            }
            //结束
            if (_BuffData.Duration <= 0)
            {
                IsFinish = true;
            }
        }

        public abstract void EffectBuff(CharacterStatus chStatus);

        public abstract void FinishBuff(CharacterStatus chStatus);

        public abstract void IntervalEffect();
    }
}
