/*
 * A pooled spike projectile that, after SetTarget, moves toward its target at 50 units per second
 * each frame. When it strikes a character other than its owner, it deals Attack through
 * PlayBeDiciAttacked, passing the owner's transform, and then returns to the pool. It is not
 * recalled when its target goes inactive.
 */
using UnityEngine;
using DG.Tweening;

public class Dici : MonoBehaviour
{

    public Transform Target;
    public float EffectTime;
    public int Attack;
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
        if (IsFocusTarget)
        {
            transform.position = Vector3.MoveTowards(transform.position, Target.position, 50 * Time.deltaTime);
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
            // Invulnerable or dead characters let it pass and it keeps flying.
            if (crashCh.IsInSkillGod||crashCh.IsDie)
            {
                return;
            }
            if (Owner == crashCh)
            {
                return;
            }
            crashCh.PlayBeDiciAttacked(Attack, Owner.transform);
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(this.gameObject);
            
        }
    }
}
