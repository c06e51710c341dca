/*
 * Tracks a character's timed buffs and debuffs and drives their effect objects and countdown
 * icons. Invulnerability, god mode and the shared one-kill/double-crit mode each run on a
 * one-second coroutine that decrements a public seconds counter, while speed-up is timed through
 * Scheduler instead. EffectBuff applies instant stat gains to the sibling CharacterStatus, which
 * Awake fetches before the other methods use it. Countdown icons come from UIManager and go back
 * to GameObjectPool. BuffCutDownIcon is the single reused icon for timed modes, while
 * ShowOtherBuffCutDown hands out independent ones.
 */
using System.Collections;
using UnityEngine;

public class CharacterBuff : MonoBehaviour
{
    private CharacterStatus _CharacterStatus;

    public GameObject DamageEffect;

    public GameObject SpeedDownBuff;

    public GameObject LostControllDebuff;

    public GameObject GoodeBuff;

    public GameObject MagnetBuff;

    public GameObject RecoverBuff;

    public GameObject BirthSpeedUpBuff;

    public GameObject SpeedUpBuff;

    public GameObject GodBuff;

    public GameObject BaotaiDebuff;

    public GameObject BingshuangdanDebuff;

    /// <summary>
    /// True while god mode runs; set by EnterGod and cleared by CheckGodEnd or CleanBuff.
    /// </summary>
    public bool IsInGod;

    /// <summary>
    /// Short invulnerability windows set by EnterWudi, one flag per source, each cleared one second
    /// later by CheckWudi.
    /// </summary>
    public bool IsInBodyGod;

    public bool IsInRoadGod;

    public bool IsInDoubleCrit;

    public bool IsInOneKill;

    /// <summary>
    /// Seconds left in the one-kill/double-crit window, counted down by CheckShareEnd; re-entering
    /// either mode overwrites it, which extends the running loop instead of starting another.
    /// </summary>
    public int ShareLeftTime;

    /// <summary>
    /// Seconds left in god mode, counted down by CheckGodEnd.
    /// </summary>
    public int LeftTime;

    public GameObject MyGodCutDownIcon;

    public GameObject BuffCutDownIcon;

    public GameObject InRebirth;

    public GameObject RebirthGod;

    /// <summary>
    /// One shared one-second wait, reused by every CheckWudi run.
    /// </summary>
    public WaitForSeconds sc = new WaitForSeconds(1f);

    private bool isInSpeedUp;

    /// <summary>
    /// Icon from the current speed-up; RemoveSpeedUp returns it to the pool.
    /// </summary>
    private BuffCutDown buffCountDown;

    public void EnterWudi(bool IsBody)
    {
        if (IsBody)
        {
            IsInBodyGod = true;
        }
        else
        {
            IsInRoadGod = true;
        }
        // Each call starts its own coroutine, so a second call inside the same second does not
        // extend the window: the first coroutine still clears the flag one second after it began.
        StartCoroutine(CheckWudi(IsBody));
    }

    public IEnumerator CheckWudi(bool IsBody)
    {
        yield return sc;
        if (IsBody)
        {
            IsInBodyGod = false;
        }
        else
        {
            IsInRoadGod = false;
        }
    }

    private void Awake()
    {
        _CharacterStatus = GetComponent<CharacterStatus>();
    }

    public void CleanBuff()
    {
        // Ends the Wudi, god and shared-mode countdowns mid-loop, so their own end steps never
        // run; the lines below reset IsInGod and the shared-mode flags directly. The speed-up
        // removal is scheduled on Scheduler, not a coroutine, so it still fires later.
        StopAllCoroutines();
        if (BuffCutDownIcon != null)
        {
            // Returns the shared countdown icon to the pool and nulls the reference; the buff type
            // passed here is ignored by BuffTimesUp.
            BuffTimesUp(BuffCutDownIcon.transform, BuffType.RanDom);
        }
        IsInGod = false;
        IsInDoubleCrit = false;
        IsInOneKill = false;
        GoodeBuff.SetActive(false);
        RecoverBuff.SetActive(false);
        BirthSpeedUpBuff.SetActive(false);
        SpeedUpBuff.SetActive(false);
        GodBuff.SetActive(false);
        RecoverBuff.SetActive(false);
        SpeedDownBuff.SetActive(false);
    }

    public void EffectBuff(Buff buff, bool showTips = false)
    {
        Random.Range(0, 2);
        // Worked example: DefaultMaxHp 100, MaxHp 100, Hp 80. MaxHp rises by 10 to 110, Hp gains
        // 55 to 135 and is clamped to 110; the tip shows +55 and the bar animates from the old 80.
        if (BuffType.HP == buff.buffType)
        {
            _CharacterStatus.MaxHp += (int)(_CharacterStatus.DefaultMaxHp * 0.1f);
            int hp = _CharacterStatus.Hp;
            _CharacterStatus.Hp += (int)(_CharacterStatus.MaxHp * 0.5f);
            MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel("+" + (int)(_CharacterStatus.MaxHp * 0.5f), _CharacterStatus.GetTipsShowPoint());
            if (_CharacterStatus.Hp > _CharacterStatus.MaxHp)
            {
                _CharacterStatus.Hp = _CharacterStatus.MaxHp;
            }
            _CharacterStatus.SetHpUI(_CharacterStatus.Hp, anim: true, hp);
            MonoSingleton_OnlyGM<EffectManager>.instance.CreateJiaXueEffect(transform.position, transform.rotation);
            if (showTips)
            {
                _CharacterStatus.CreateBuffTips(BuffType.HP);
            }
        }
        else if (BuffType.Attack == buff.buffType)
        {
            int attack = _CharacterStatus.Attack;
            // The gain is 10% of the default attack, not the current value, so repeated buffs add
            // equal steps: with DefaultAttack 50, Attack goes from 60 to 65, then 70.
            _CharacterStatus.Attack += (int)(_CharacterStatus.DefaultAttack * 0.1f);
            _CharacterStatus.SetAttack(_CharacterStatus.Attack, anim: true, attack);
            if (showTips)
            {
                _CharacterStatus.CreateBuffTips(BuffType.Attack);
            }
        }
        else if (BuffType.SpeedUp == buff.buffType)
        {
            GetSpeedUpBuff();
        }
        // Runs after every buff type, including ones that match no branch.
        _CharacterStatus.ReflashSword();
    }

    public void EnterOneKill(int Time, bool showTips = false)
    {
        // OneKill and DoubleCrit share one timer; entering either resets the remaining time and
        // cancels the other, and a coroutine starts only if neither mode was already active.
        ShareLeftTime = Time;
        bool shareRunning = IsInOneKill || IsInDoubleCrit;
        IsInDoubleCrit = false;
        if (showTips)
        {
            ShowCutDown(BuffType.OneKill, ShareLeftTime, ShareLeftTime);
        }
        // If the mode is already active, only the timer is reset. With Time 0 or less the
        // coroutine starts, skips its loop and clears both flags before StartCoroutine returns, so
        // the mode ends at once.
        if (!IsInOneKill)
        {
            IsInOneKill = true;
            if (!shareRunning)
                StartCoroutine(CheckShareEnd());
        }
    }

    public void EnterDoubleCrit(int Time, bool showTips = false)
    {
        ShareLeftTime = Time;
        bool shareRunning = IsInOneKill || IsInDoubleCrit;
        IsInOneKill = false;
        if (showTips)
        {
            ShowCutDown(BuffType.DoubleCrit, ShareLeftTime, ShareLeftTime);
        }
        if (!IsInDoubleCrit)
        {
            IsInDoubleCrit = true;
            if (!shareRunning)
                StartCoroutine(CheckShareEnd());
        }
    }

    /// <summary>
    /// Loops in whole seconds: Time 3 gives three one-second waits, then both modes end together
    /// regardless of which one was entered last.
    /// </summary>
    public IEnumerator CheckShareEnd()
    {
        WaitForSeconds delay = new WaitForSeconds(1f);
        while (ShareLeftTime > 0)
        {
            yield return delay;
            ShareLeftTime--;
        }
        IsInDoubleCrit = false;
        IsInOneKill = false;
    }

    public void ShowCutDown(BuffType buffType, int TotalTime, int LeftTime)
    {
        // Reuses one icon for the timed modes; a new one is created only after BuffTimesUp has
        // nulled the last. Unlike ShowOtherBuffCutDown, this does not create BuffCutDownRoot, so
        // the root must already exist.
        BuffCutDown buffCutDown;
        if (BuffCutDownIcon == null)
        {
            BuffCutDownIcon = MonoSingleton_OnlyGM<UIManager>.instance.CreateBuffCutDown(_CharacterStatus.BuffCutDownRoot);
            buffCutDown = BuffCutDownIcon.GetComponent<BuffCutDown>();
            // When the icon runs out it calls BuffTimesUp, which pools it and clears the reference
            // so the next call creates a fresh one.
            buffCutDown.TimesUpEvent = BuffTimesUp;
        }
        else
        {
            buffCutDown = BuffCutDownIcon.GetComponent<BuffCutDown>();
        }
        buffCutDown.SetType(buffType);
        buffCutDown.TotalTime = TotalTime;
        buffCutDown.LeftTime = LeftTime;
    }

    /// <summary>
    /// Always creates a new icon with no TimesUpEvent, so the caller owns it and must pool it, as
    /// RemoveSpeedUp does. Moving the root to first sibling puts it ahead of its siblings in the UI
    /// draw order.
    /// </summary>
    public BuffCutDown ShowOtherBuffCutDown(BuffType buffType, int TotalTime, int LeftTime)
    {
        if (_CharacterStatus.BuffCutDownRoot == null)
        {
            _CharacterStatus.CreateBuffCutDownRoot();
        }
        _CharacterStatus.BuffCutDownRoot.SetAsFirstSibling();
        BuffCutDown component = MonoSingleton_OnlyGM<UIManager>.instance.CreateBuffCutDown(_CharacterStatus.BuffCutDownRoot).GetComponent<BuffCutDown>();
        component.SetType(buffType);
        component.TotalTime = TotalTime;
        component.LeftTime = LeftTime;
        return component;
    }

    /// <summary>
    /// Same as the int overload, for fractional durations.
    /// </summary>
    public BuffCutDown ShowOtherBuffCutDown(BuffType buffType, float TotalTime, float LeftTime)
    {
        if (_CharacterStatus.BuffCutDownRoot == null)
        {
            _CharacterStatus.CreateBuffCutDownRoot();
        }
        _CharacterStatus.BuffCutDownRoot.SetAsFirstSibling();
        BuffCutDown component = MonoSingleton_OnlyGM<UIManager>.instance.CreateBuffCutDown(_CharacterStatus.BuffCutDownRoot).GetComponent<BuffCutDown>();
        component.SetType(buffType);
        component.TotalTime = TotalTime;
        component.LeftTime = LeftTime;
        return component;
    }

    public void EnterGod(int Time, bool showTips = false)
    {
        LeftTime = Time;
        // A repeat call only refreshes LeftTime; the running coroutine picks up the new value.
        if (!IsInGod)
        {
            IsInGod = true;
            GoodeBuff.SetActive(true);
            StartCoroutine(CheckGodEnd());
        }
    }

    private IEnumerator CheckGodEnd()
    {
        WaitForSeconds delay = new WaitForSeconds(1f);
        while (LeftTime > 0)
        {
            yield return delay;
            LeftTime--;
        }
        GoodeBuff.SetActive(false);
        IsInGod = false;
    }

    /// <summary>
    /// Clears the reference before pooling so ShowCutDown builds a new icon next time.
    /// </summary>
    public void BuffTimesUp(Transform bufficon, BuffType buffType)
    {
        BuffCutDownIcon = null;
        MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(bufficon.gameObject);
    }

    public void ShowInReBirth(bool show)
    {
        InRebirth.gameObject.SetActive(show);
    }

    public void GetSpeedUpBuff()
    {
        // Refreshing an active speed-up: RemoveSpeedUp undoes the 0.2 boost and pools the old
        // icon, then the boost is reapplied, so it never stacks and the 3-second timer restarts.
        // No sound plays on a refresh.
        if (isInSpeedUp)
        {
            Scheduler.Instance.Unschedule(RemoveSpeedUp);
            RemoveSpeedUp();
            isInSpeedUp = true;
            _CharacterStatus.ChMotor.SpeedUp(0.2f);
            _CharacterStatus.ChBuff.SpeedUpBuff.SetActive(true);
            buffCountDown = ShowOtherBuffCutDown(BuffType.SpeedUp, 3, 3);
            Scheduler.Instance.RunOnce(RemoveSpeedUp, 3f);
            return;
        }
        if (_CharacterStatus.isPlayer)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.SpeedUp);
        }
        isInSpeedUp = true;
        _CharacterStatus.ChMotor.SpeedUp(0.2f);
        _CharacterStatus.ChBuff.SpeedUpBuff.SetActive(true);
        buffCountDown = ShowOtherBuffCutDown(BuffType.SpeedUp, 3, 3);
        Scheduler.Instance.RunOnce(RemoveSpeedUp, 3f);
    }

    public void RemoveSpeedUp()
    {
        isInSpeedUp = false;
        _CharacterStatus.ChBuff.SpeedUpBuff.SetActive(false);
        // Reverses the +0.2 from GetSpeedUpBuff; it runs once per application because a refresh
        // unschedules it first.
        _CharacterStatus.ChMotor.SpeedUp(-0.2f);
        MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(buffCountDown.gameObject);
    }
}
