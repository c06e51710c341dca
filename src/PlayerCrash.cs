/*
 * Handles the player car's collisions. Touching an enemy body, whether staying in contact or
 * entering, deals that enemy's Attack, doubled on a critical roll. Running over an enemy's path
 * point deals 35 percent of it and slows the player. Touching a Border skips damage entirely. A
 * survived hit shows an effect and starts invulnerability. A fatal hit, or any Border contact,
 * leads to the same outcome, chosen by game state: a reset to a fixed point in the first game,
 * otherwise death. Items, parts and buffs are collected on entry.
 */
using UnityEngine;
public class PlayerCrash : CharacterCrash
{
    private CharacterStatus _CharacterStatus;
    private CharacterBuff _CharacterBuff;
    void Awake()
    {
        _CharacterStatus = GetComponent<CharacterStatus>();
        _CharacterBuff = GetComponent<CharacterBuff>();
    }


    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("EnemyBody"))
        {
            // This runs every physics step while the bodies overlap, so these flags are what keep
            // contact from hitting again each step. A dead player or dead enemy is also skipped.
            if (_CharacterStatus.ChBuff.IsInBodyGod||other.GetComponent<CharacterStatus>().IsDie || _CharacterStatus.IsDie||_CharacterStatus.IsInSkillGod)
            {
                return;
            }

            bool doubleAttack = false;



            CharacterStatus crashCh = other.GetComponent<CharacterStatus>();

            int realAttack;
            // Random.Range over floats includes both ends, so an attacker's Crit of 2 passes on
            // about 2 in 11 rolls. The DoubleCrit buff always doubles the attack.
            if (Random.Range(0f,11f)<=crashCh.Crit|| crashCh.ChBuff.IsInDoubleCrit)
            {
                realAttack = crashCh.Attack * 2;
                doubleAttack = true;
            }
            else
            {
                realAttack = crashCh.Attack;
            }

            // A false result from Damage is treated as a survived hit; true falls into the death
            // handling below.
            if (!_CharacterStatus.Damage(realAttack, doubleAttack,true))
            {
                _CharacterStatus.ShowDamageEffect(true);
                _CharacterBuff.EnterWudi(true);
            }
            else
            {
                if (MonoSingleton_OnlyGM<Global>.instance.IsFirstGame)//第一场被撞击不复活
                {
                    // In the first game the player never dies. Its status is reset, and both the
                    // transform and the motor's nowPoint go to (70, 0, 40) so the two agree.
                    _CharacterStatus.ResetStatus();
                    _CharacterStatus.transform.position = new Vector3(70, 0, 40);
                    _CharacterStatus.GetComponent<CharacterMotor>().nowPoint = new Vector3(70, 0, 40);
                    _CharacterStatus.CleanMySelf(false);
                }
                else
                {
                    // NoLimit counts the death but cleans up with false and skips the sound and
                    // SetCarNum. Other modes play the death sound, clean up with true and update
                    // the car count.
                    if(MonoSingleton_OnlyGM<Global>.instance.GameModel== GAMEMODE.NoLimit)
                    {
                        _CharacterStatus.Die();
                        _CharacterStatus.CleanMySelf(false);
                        MonoSingleton_OnlyGM<Global>.instance.DieTime++;
                    }
                    else
                    {
                        MonoSingleton_OnlyGM<Global>.instance.DieTime++;
                        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.Die);
                        _CharacterStatus.Die();
                        _CharacterStatus.CleanMySelf(true);
                        MonoSingleton_OnlyGM<Global>.instance.SetCarNum();
                    }
                }
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // A dead player ignores everything, pickups included.
        if (_CharacterStatus.IsDie)
        {
            return;
        }
        // Enemy marks path points, which are read through PathPoint below; EnemyBody marks another
        // car.
        if (other.CompareTag("Enemy") || other.CompareTag("Border") || other.CompareTag("EnemyBody"))
        {
            if (other.CompareTag("EnemyBody"))
            {
                if (other.GetComponent<CharacterStatus>().IsDie)
                    return;
            }
            if (other.CompareTag("Enemy")|| other.CompareTag("EnemyBody"))
            {
                // The God skill blocks both kinds of enemy hit, but not a Border.
                if (_CharacterStatus.IsInSkillGod)
                {
                    return;
                }
               
            }
            if (!(other.CompareTag("Border")))//不是和瓶子碰撞 说明是被攻击
            {
               

                CharacterStatus crashCh;
              
                bool speedDamge = false;
                bool doubleAttack = false;


                if (other.CompareTag("EnemyBody"))
                {
                    // A body hit is blocked only by IsInBodyGod, while a path hit is also blocked
                    // by IsInRoadGod.
                    if (_CharacterStatus.ChBuff.IsInBodyGod )
                    {
                        return;
                    }
                    crashCh = other.GetComponent<CharacterStatus>();
                }
                else
                {
                    if (_CharacterStatus.ChBuff.IsInBodyGod|| _CharacterStatus.ChBuff.IsInRoadGod)//路面无敌金身
                    {
                        return;
                    }
                    //不是身体碰撞 而是路面碰撞
                    crashCh = other.GetComponent<PathPoint>().Owner.GetComponent<CharacterStatus>();
                    // The attacker is the path point's owner, and the player is also slowed.
                    _CharacterStatus.SpeedDownEffect(true);
                    speedDamge = true;
                }
                int realAttack;
                if (Random.Range(0f, 11f) <= crashCh.Crit || crashCh.ChBuff.IsInDoubleCrit)
                {
                    realAttack = crashCh.Attack * 2;
                    doubleAttack = true;
                }
                else
                {
                    realAttack = crashCh.Attack;
                }
                if (speedDamge)
                {
                   
                    // Path hits keep 35 percent, truncated: an attack of 10 deals 3, and a
                    // critical 20 deals 7.
                    realAttack = (int)(0.35f * realAttack);
                }
                if(!_CharacterStatus.Damage(realAttack, doubleAttack, true))
                {
                    _CharacterStatus.ShowDamageEffect(true);
                    // Body hits pass true and path hits pass false, so the two kinds start
                    // invulnerability with different settings.
                    _CharacterBuff.EnterWudi(!speedDamge);
                    return;
                }
                else
                {
                    if(MonoSingleton_OnlyGM<Global>.instance.GameModel!= GAMEMODE.NoTimeLimit)
                    {
                        // Outside NoTimeLimit, a fatal hit creates parts, passing the attacker's
                        // transform.
                        _CharacterStatus.CreateParts(crashCh.transform);
                    }
                }
            }

           
            // Reached by a fatal enemy hit or by any Border contact, since a Border skips the
            // damage block.
            if (MonoSingleton_OnlyGM<Global>.instance.IsFirstGame)//第一场被撞击不复活
            {
                // This is the same first-game reset as in OnTriggerStay.
                _CharacterStatus.ResetStatus();
                _CharacterStatus.transform.position = new Vector3(70, 0, 40);
                _CharacterStatus.GetComponent<CharacterMotor>().nowPoint = new Vector3(70, 0, 40);
                _CharacterStatus.CleanMySelf(false);
            }
            else
            {
                if (MonoSingleton_OnlyGM<Global>.instance.GameModel== GAMEMODE.NoLimit)
                {
                    _CharacterStatus.Die();
                    _CharacterStatus.CleanMySelf(false);
                    MonoSingleton_OnlyGM<Global>.instance.DieTime++;
                }
                else
                {
                    MonoSingleton_OnlyGM<Global>.instance.DieTime++;
                    SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.Die);

                    // The explosion sound is queued 0.1 seconds after the death sound;
                    // OnTriggerStay does not do this.
                    Util.MonoSingleton<Scheduler>.Instance.RunOnce(() => SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.CarBoom), 0.1f);


                    _CharacterStatus.Die();
                    _CharacterStatus.CleanMySelf(true);
                    MonoSingleton_OnlyGM<Global>.instance.SetCarNum();
                }
            } 
        }
        else if (other.CompareTag("Item"))
        {
            
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.EatResources);
            MonoSingleton_OnlyGM<EffectManager>.instance.CreateCrashEffect(other.transform.position, other.transform.rotation);
            // Length comes from the item's GivenLength, and the item is then handed back to
            // ItemManager.
            _CharacterStatus.CollectLength(other.GetComponent<Item>().GivenLength);
            MonoSingleton_OnlyGM<ItemManager>.instance.CollectItem(other.gameObject);
            if (other.GetComponent<Item>().ShowCrashEffect)
            {
                // Items flagged ShowCrashEffect shake the camera through a static flag.
                CameraController.isshakeCamera = true;
            }
        }
        else if (other.CompareTag("Part"))
        {
            if (Singleton<GlobaldataManager>.Instance.isVibrate)
                MoreMountains.NiceVibrations.MMVibrationManager.Vibrate();
           // Each part gives either attack or HP, depending on GiveAttack, plus a fixed length of
           // 2.
           if(other.GetComponent<Item>().GiveAttack)
                _CharacterStatus.GetPartAttack();
           else
                _CharacterStatus.GetPartHp();
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.EatResources);
            _CharacterStatus.CollectLength(2);
            MonoSingleton_OnlyGM<ItemManager>.instance.CollectPart(other.gameObject, false);
            MonoSingleton_OnlyGM<EffectManager>.instance.CreateEatPartEffect(other.transform.position, other.transform.rotation);
        }
        else if (other.CompareTag("Buff"))
        {
            if (MonoSingleton_OnlyGM<Global>.instance.IsFirstGame)
            {
                // During the first game, the guide is told a buff was eaten before the buff
                // applies.
                MonoSingleton_OnlyGM<FirstGameGuid>.instance.CheckEatBuff();

            }
            if (Singleton<GlobaldataManager>.Instance.isVibrate)
                MoreMountains.NiceVibrations.MMVibrationManager.Vibrate();
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.EatResources);
            _CharacterBuff.EffectBuff(other.GetComponent<Buff>());
            MonoSingleton_OnlyGM<EffectManager>.instance.CreateBuffEffect(other.transform.position, other.transform.rotation);
            MonoSingleton_OnlyGM<ItemManager>.instance.CollectBuff(other.gameObject);
        }

    }
}
