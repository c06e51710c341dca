/*
 * Keeps an actor's active buffs: a buff is applied to the sibling CharacterStatus when added,
 * ticked every frame with the frame time, and finished and dropped once it reports done. If a buff
 * with the same ID is already held, that one gets the new data through OverLayEffect. Only a true
 * result lets the new buff be applied and stored as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ActorBuffSystem
{
    public class ActorBuff : MonoBehaviour
    {
        private List<Buff> _Buffs=new List<Buff>();
        private CharacterStatus _ChStatus;
        // Start is called before the first frame update
        void Start()
        {
            _ChStatus = this.GetComponent<CharacterStatus>();
        }

        public void AddBuff(Buff buff)
        {
            if (IsAdd(buff.ID))
            {
                if (!GetBuff(buff.ID).OverLayEffect(buff.BuffData))
                {
                    return;
                }
            }

            buff.EffectBuff(_ChStatus);
            _Buffs.Add(buff);
        }

        public void RemoveBuff(int id)
        {
            var b = _Buffs.Find(i => id == i.ID);
            if (b != null)
            {
                b.FinishBuff(_ChStatus);
                _Buffs.Remove(b);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Walks backwards so RemoveAt does not shift entries that are still to be visited.
            for (var i = _Buffs.Count - 1; i >= 0; i--)
            {
                _Buffs[i].OnTick(Time.deltaTime);
                if (_Buffs[i].IsFinish)
                {
                    _Buffs[i].FinishBuff(_ChStatus);
                    _Buffs.RemoveAt(i);
                }
            }
        }

        public bool IsAdd(int id)
        {
            return _Buffs.Find(i => id == i.ID) != null;
        }

        public Buff GetBuff(int id)
        {
            return _Buffs.Find(i => id == i.ID);
        }
    }
}
