/*
 * Speed-down effect. EffectBuff shows the character's SpeedDownBuff object and turns speed-down on
 * in the motor; FinishBuff hides it and turns it off. Both pass the same 0.6 argument, and
 * IntervalEffect does nothing.
 */
using UnityEngine;

namespace ActorBuffSystem
{
    public class SpeedDownBuff : Buff
    {
        public override void SetBuffData(BuffData buffData)
        {
            base.SetBuffData(buffData);
            // Set here because the base SetBuffData stores only the data and leaves BuffType
            // alone.
            this.BuffType = ActorBuffType.SpeedDown;
        }

        public override void EffectBuff(CharacterStatus chStatus)
        {
            chStatus.ChBuff.SpeedDownBuff.SetActive(true);
            chStatus.ChMotor.EnterSpeedDown(true, 0.6f);
        }

        public override void FinishBuff(CharacterStatus chStatus)
        {

            chStatus.ChBuff.SpeedDownBuff.SetActive(false);
            chStatus.ChMotor.EnterSpeedDown(false, 0.6f);
        }

        public override void IntervalEffect()
        {
        }
    }
}
