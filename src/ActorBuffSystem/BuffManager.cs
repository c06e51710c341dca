/*
 * Scene component exposing an AddBuff entry point that takes an actor and a buff.
 */
using UnityEngine;

namespace ActorBuffSystem
{
    public class BuffManager : MonoBehaviour
    {
        public void AddBuff(ActorBuff actor ,Buff buff)
        {
            
        }
    }
}
