/*
 * A pooled homing missile. After SetTarget it moves toward its target at 30 units per second and
 * turns its nose toward it each frame. It returns to the pool if the target's object goes
 * inactive. Hitting a character other than its owner that is neither dead nor in the God skill
 * sets that character's FreezeTime to EffectTime, applies speedDownRatio through
 * PlayBeMissileAttacked, and recalls the missile.
 */
using UnityEngine;
using DG.Tweening;
public class Missile : MonoBehaviour
{
    public Transform Target;
    public float EffectTime;
    public float speedDownRatio;
    public CharacterStatus Owner;
    public bool IsFocusTarget;
    public void JumpToPoint(Vector3 endPoint)
    {

        transform.DOJump(endPoint, 2, 1, 0.5f);
    }
    public void SetTarget(Transform Target)
    {
        IsFocusTarget = true;
        this.Target = Target;
    }
    // Update is called once per frame
    public void Update()
    {
        if(IsFocusTarget)
        {
            transform.position = Vector3.MoveTowards(transform.position, Target.position, 30 * Time.deltaTime);
            // Slerp with a factor of 12 times the frame time turns the missile gradually. At 60
            // frames per second, each frame closes about a fifth of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation,
                                        Quaternion.LookRotation(Target.position - transform.position
                                        ),
                                        12 * Time.deltaTime
                                        );
            if (!Target.gameObject.activeSelf)
            {
                MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(this.gameObject);
            }
        }
        
    }
    public void OnDisable()
    {
        IsFocusTarget = false;
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerBody") || other.CompareTag("EnemyBody"))
        {
            CharacterStatus crashCh = other.GetComponent<CharacterStatus>();
            if (crashCh.IsInSkillGod||crashCh.IsDie)
            {
                return;
            }
            if (Owner == crashCh)
            {
                return;
            }
            crashCh.FreezeTime = EffectTime;
            crashCh.PlayBeMissileAttacked(speedDownRatio);
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(this.gameObject);
        }
    }
}
