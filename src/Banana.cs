/*
 * A pooled projectile that, once SetTarget is called, moves toward its target at 30 units per
 * second each frame. It returns itself to the GameObjectPool when it hits another character or
 * when the target's object goes inactive. A hit puts the struck character out of control for
 * EffectTime. OnDisable clears the chase flag, so a reused instance stays still until it is given
 * a target again.
 */
using UnityEngine;
using DG.Tweening;
public class Banana : MonoBehaviour
{
    public Transform Target;
    public float EffectTime;
    
    public CharacterStatus Owner;
    public bool IsFocusTarget;
    public void JumpToPoint(Vector3 endPoint)
    {

        // This is a DOTween arc with jump height 2 and one bounce, over half a second. It does not
        // set IsFocusTarget.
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
            transform.position = Vector3.MoveTowards(transform.position, Target.position, 30 * Time.deltaTime);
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
            // Characters in the God skill or already dead are ignored and the banana keeps flying.
            // Its own Owner is ignored the same way.
            if (crashCh.IsInSkillGod||crashCh.IsDie)
            {
                return;
            }
            if(Owner==crashCh)
            {
                return;
            }
            crashCh.PlayLostControll();

            crashCh.LostControllTime = EffectTime;
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.BananaHit);
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(this.gameObject);

        }
    }
}
