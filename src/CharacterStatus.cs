/*
 * Keeps one car's combat and growth state (attack, defence, HP, length, kills, power score) and
 * applies everything that changes it: damage and healing, death, rebirth, part pickups, skill use
 * and the floating UI that follows the car. Awake caches sibling components and asks UIManager for
 * a follow root. BuildPlayerCar or BuildEnemyCar must run before anything that touches CarModel,
 * CarMats or animator, and SetCarSkinState after that to load the wreck model. Update ticks the
 * per-frame timers (damage flash, HP regeneration, lost control, kill streak and three skill
 * cooldowns) and does nothing while IsDie is set. Skills read comma-separated "init" and "delta"
 * values from GetAllSkillCfg, scale them by part level, and leave their timed undo steps to
 * Scheduler.RunOnce.
 */
using DG.Tweening;
using GameFramework;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AI.FSM;
using System.Collections.Generic;

/// <summary>
/// Unity component for a single car. The same class serves the player's car and AI cars; the death
/// paths split into PlayerHurtDamage and EnemyHurtDamage.
/// </summary>
public class CharacterStatus : MonoBehaviour
{
    public int Attack;
    public int DefaultAttack;//默认攻击力
    public float Defence;//防御力
    public int Hp;
    public int MaxHp;
    public int DefaultMaxHp;//默认HP
    /// <summary>
    /// Read as a fraction in ReflashSword, where it is multiplied by 100 before weighting.
    /// </summary>
    public float Crit;
    private CharacterDrawPath _characterDrawPath;
  
    public int CarLevel ;
    public int SkinIndex;
    public float HpResumNum;
    /// <summary>
    /// Collected length. CollectLength grows it and ResetStatus sets it back to DefaultMax;
    /// LengthRatio tiers on it.
    /// </summary>
    public int MaxLength = 10;
    /// <summary>
    /// Grows by the collected amount times LengthRatio, so it grows more slowly than MaxLength once
    /// MaxLength passes 200.
    /// </summary>
    public float RoadLength = 10f;
    /// <summary>
    /// Multiplier in the scale growth in CollectLength, together with ScaleRatio.
    /// </summary>
    private float _LengthScale = 0.5f;
    public float LengthScale { get { return _LengthScale; } }
    public int DefaultMax = 10;
    private float ScaleRatio = 0.0034f;
    public int Rank = 1;
    /// <summary>
    /// ShowTipsDur is the minimum gap between length tips. CurTipsTime starts at 0.6, above 0.5, so
    /// the first tip shows at once.
    /// </summary>
    private float ShowTipsDur = 0.5f;
    private float CurTipsTime = 0.6f;
    private Animator animator;
    /// <summary>
    /// While true, Update returns at once. OnEnable clears it, so deactivating and reactivating the
    /// object revives the car.
    /// </summary>
    public bool IsDie = false;
    public BaseFSM Fsm;
    public Transform CarModel;
    public Transform CarBoomModel;
    public int KillNum = 0;
    public CharacterMotor ChMotor;
    public CharacterBuff ChBuff;
    public CharacterEvent ChEvent;
    public int DuQiCeng = 1;
    public CharacterCarBuilder chBuilder;
    public string PlayerName;
    public GameObject MyUIPoint;
    public Text RankText;
    public bool InReBirth = false;
    public bool IsInSkillGod = false;
    public bool IsInSkillSpeed = false;
    /// <summary>
    /// Kill-streak window. KillingTime counts from the first kill of a streak and is not reset by
    /// later kills, so the streak and KillingNum clear 15 s after it began.
    /// </summary>
    bool IsInKilling = false;
    float KillingTime = 0f;
    public int KillingNum = 0;
    public int SaveKillNum = 0;
    public Transform UIFollow;
    public Transform BuffCutDownRoot;
    private HpSlider HpUI;
    public AttackInfo _AttackInfo;
    /// <summary>
    /// Forwards to ChBuff, so ChBuff must be set (Awake does this) before the property is used.
    /// </summary>
    public bool IsInGod
    {
        get
        {
            return ChBuff.IsInGod;
        }

        set
        {
            ChBuff.IsInGod = value;
        }
    }
    /// <summary>
    /// Countdown timers in seconds decremented by Update. FreezeTime is the length of a missile
    /// slow in PlayBeMissileAttacked.
    /// </summary>
    public float LostControllTime;
    public float SpeedDownTime;
    public float FreezeTime;
    /// <summary>
    /// Per-renderer material copies made by GetCarMeshs, so colour changes tint only this car.
    /// </summary>
    public Material[] CarMats;
    /// <summary>
    /// Damage flash state: remaining flash time, time to the next red/white swap, the current
    /// target colour and the swap interval.
    /// </summary>
    private float DamageEffectTime;
    private float NextChangeTime;
    private bool ChangeRed = true;
    private float ChangeDur = 0.1f;

    public int Sword;
    /// <summary>
    /// Time.timeSinceLevelLoad of the last heal effect, used to space heal effects at least 0.2 s
    /// apart.
    /// </summary>
    public float LastHpEffectTime = 0f;
    public void ReflashSword()
    {
        // Power score: Hp + (Crit*100)*25 + Attack*10 + the builder's fixed part score. Example:
        // Hp 500, Crit 0.25, Attack 30 and UnChangeSword 100 give 500 + 625 + 300 + 100 = 1525.
        int sword = 0;
        sword += Hp;
        sword += (int)(Crit * 100) * 25;
        sword += Attack * 10;
        sword += chBuilder.UnChangeSword;
        Sword = sword;
    }
    public bool isPlayer;
    /// <summary>
    /// HpResumeDurTime counts down in Update; at zero HpResume heals and sets it to 8 s, and each
    /// hit sets it to 5 s through CheckHpResume.
    /// </summary>
    public float HpResumeTime, HpResumeDurTime;
    private float LengthRatio
    {
        get
        {
            // Scales length growth into RoadLength by MaxLength tier: up to 200 gives 1, 201 to
            // 400 gives 0.5, 401 to 600 gives 0.1, and anything above 600 gives 0.001.
            if (MaxLength <= 200)
            {
                return 1;
            }
            else if (MaxLength > 200 && MaxLength <= 400)
            {
                return 0.5f;
            }
            else if (MaxLength > 400 && MaxLength <= 600)
            {
                return 0.1f;
            }
            else if (MaxLength > 600 && MaxLength <= 0.01f)
            {
                return 0.01f;
            }
            else
            {
                return 0.001f;
            }
        }
    }
    private Color CarColor
    {
        // Reads the first material only, so CarMats must be filled by GetCarMeshs first; the
        // setter tints every copy.
        get
        {
            return CarMats[0].color;
        }
        set
        {
            for (int i = 0; i < CarMats.Length; i++)
            {
                CarMats[i].color = value;
            }
        }
    }
    void Awake()
    {
        // Caches sibling components that later methods use without null checks, then creates the
        // UI follow root that all labels attach to.
        _characterDrawPath = GetComponent<CharacterDrawPath>();
        ChMotor = GetComponent<CharacterMotor>();
        ChBuff = GetComponent<CharacterBuff>();
        chBuilder = GetComponent<CharacterCarBuilder>();
        Fsm = GetComponent<BaseFSM>();
        CreateFollowRoot();
    }
    public void CreateFollowRoot()
    {
        // UIFollow becomes the parent for the name label, HP slider, attack info and buff
        // countdowns created later.
        UIFollow = MonoSingleton_OnlyGM<UIManager>.instance.CreateFollowRoot(transform);
    }
    public void CreateBuffCutDownRoot()
    {
        BuffCutDownRoot = MonoSingleton_OnlyGM<UIManager>.instance.CreateBuffCutDownRoot(UIFollow);
    }
    public Vector3 GetTipsShowPoint()
    {
        // Local position of the follow root, used as the anchor for every floating tip label in
        // this class.
        return UIFollow.transform.localPosition;
    }
    public Transform GetUiFollowTrans()
    {
        return UIFollow.transform;
    }
    public UAVMove uav;
    public int uavID;
    public int uavLevel;
    public void ShowMyUIPoint(bool show)
    {
        // Only toggles when the state changes. MyUIPoint and RankText must first be created by
        // SetMyUIPoint.
        if (show != MyUIPoint.activeSelf)
            MyUIPoint.SetActive(show);
        if (show)
        {
            if (MonoSingleton_OnlyGM<Global>.instance.IsFirstGame)
            {
                // In the first game the rank text stays blank; otherwise it shows Rank.
                RankText.text = string.Empty;
            }
            else
            {
                using (zstring.Block())
                {
                    RankText.text = zstring.Format("{0}", (zstring)Rank.ToString()).Intern();
                }
            }
        }
    }
    public void SetMyPointInUISpace(Vector3 UISpace)
    {
        MyUIPoint.transform.localPosition = UISpace;
    }
    // Use this for initialization
    void Start()
    {
        // Plays the spawn dust effect once when the component first starts.
        LoadWaTuFX();
    }

    private void OnEnable()
    {
        // Runs each time the object is re-enabled, including the off/on toggle in ReBirthSelf, so
        // a reborn car is alive again and shows its normal model instead of the wreck.
        IsDie = false;
        ShowBoom(false);
    }
    public void StartFSM()
    {
        // Starts the AI state machine and random skill use together; StopFSM stops both.
        Fsm.StartFSM();
        GetComponent<CharacterSkill>().StartUseRandomSkill();
    }
    public void StopFSM()
    {
        Fsm.Stop();
        GetComponent<CharacterSkill>().StopUseRandomSkill();
    }
    /// <summary>
    /// 创建玩家汽车
    /// </summary>
    public void BuildPlayerCar()
    {
        // Builds the player car from the part IDs held in GlobaldataManager; the true flag
        // separates it from BuildEnemyCar's call.
        CharacterCarBuilder builder = GetComponent<CharacterCarBuilder>();
        CarModel = builder.BuildCar(Singleton<GlobaldataManager>.Instance.PlayerBodyConfig.PartID, Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig.PartID, Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.PartID, true).transform;
        // CharacterEvent only exists once the model is built, so ChEvent and animator are looked
        // up afterwards; PlayLostControll, Die and SetInBirthAnim rely on animator.
        ChEvent = GetComponentInChildren<CharacterEvent>();
        ChEvent.ChStatus = this;
        animator = ChEvent.GetComponent<Animator>();
        // Copies the materials before any tint so the damage flash changes only this car.
        GetCarMeshs();
        // The drone is optional; it gets a back-reference only when the builder made one.
        uav = builder.uavMove;
        if (uav != null)
            uav.chStatus = this;
    }
    public void BuildEnemyCar(int BodyID, int WeaponID, int WheelID)
    {
        CharacterCarBuilder builder = GetComponent<CharacterCarBuilder>();
        // Same steps as BuildPlayerCar with explicit part IDs and the false flag.
        CarModel = builder.BuildCar(BodyID, WeaponID, WheelID, false).transform;
        ChEvent = GetComponentInChildren<CharacterEvent>();
        ChEvent.ChStatus = this;
        animator = ChEvent.GetComponent<Animator>();
        GetCarMeshs();
        uav = builder.uavMove;
        if (uav != null)
            uav.chStatus = this;
    }
    private void GetCarMeshs()
    {
        MeshRenderer[] renders = CarModel.GetComponentsInChildren<MeshRenderer>();
        CarMats = new Material[renders.Length];
        for (int i = 0; i < renders.Length; i++)
        {
            // Each renderer gets its own material instance, and CarMats keeps the same objects so
            // CarColor can tint them all.
            renders[i].material = MonoBehaviour.Instantiate(renders[i].material);
            CarMats[i] = renders[i].material;
        }
    }
    private void ChangeCarColor(Color color)
    {
        // Same work as the CarColor setter.
        for (int i = 0; i < CarMats.Length; i++)
        {
            CarMats[i].color = color;
        }
    }
    /// <summary>
    /// 根据等级和皮肤，设置汽车的形态
    /// </summary>
    /// <param name="carLevel"></param>
    /// <param name="skinIndex"></param>
    public void SetCarSkinState(int carLevel, int skinIndex)
    {
        // Order matters: the wreck model is loaded first, then skin materials are set, then
        // ShowBoom(false) hides the new wreck, then the trail material is chosen.
        CarLevel = carLevel;
        SkinIndex = skinIndex;
        // Each call instantiates a new wreck model as a child of this car and stores it in
        // CarBoomModel.
        CarBoomModel = LoadBoomModelInLevel(carLevel);
        SetCarMat();
        ShowBoom(false);
        // Special skins use fixed trail materials 4 or 5, the first only for car level 2; other
        // skins use the trail material matching skinIndex.
        if (ItemManager.CheckIsSpSkin(CarLevel))
        {
            if (carLevel == 2)
                SetPathMat(MonoSingleton_OnlyGM<ResourceManager>.instance.GetPathMat(4));
            else
                SetPathMat(MonoSingleton_OnlyGM<ResourceManager>.instance.GetPathMat(5));
        }
        else
            SetPathMat(MonoSingleton_OnlyGM<ResourceManager>.instance.GetPathMat(skinIndex));

    }
    /// <summary>
    /// 设置名字
    /// </summary>
    /// <param name="name"></param>
    public void SetName(string name)
    {
        PlayerName = name;
        // The name label is parented under UIFollow, so CreateFollowRoot must already have run.
        MonoSingleton_OnlyGM<UIManager>.instance.CreateNameLabel(name, UIFollow);
    }
    /// <summary>
    /// 创建Hp UI
    /// </summary>
    /// <param name="hp"></param>
    public void CreateHpUI(int hp)
    {
        // HpUI stays null until this runs; SetHpUI needs it, which is why ResetStatus checks it.
        HpUI = MonoSingleton_OnlyGM<UIManager>.instance.CreateHpSlider(hp, UIFollow);
    }
    public void CreateAttackInfo(int attack)
    {
        _AttackInfo = MonoSingleton_OnlyGM<UIManager>.instance.CreateAttackInfo(attack, UIFollow);
    }
    /// <summary>
    /// 设置攻击力UI
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="anim"></param>
    /// <param name="beforeAttack"></param>
    public void SetAttack(int attack, bool anim = false, int beforeAttack = 0)
    {
        // Changes only the label, never the Attack field. With anim the text pops to 1.4 scale
        // over 0.3 s and back over 0.3 s, while DOTween counts the shown number from beforeAttack
        // to attack over 1 s.
        if (anim)
        {
            _AttackInfo.AttackText.transform.DOScale(1.4f, 0.3f).OnComplete(() =>
             {
                 _AttackInfo.AttackText.transform.DOScale(1.0f, 0.3f);
             });
            DOTween.To(() => beforeAttack, value =>
            {
                _AttackInfo.AttackText.text = Utility.GetNumString(value);
            }, attack, 1.0f);
        }
        else
        {
            // Without anim the value is written at once through AttackInfo.
            _AttackInfo.SetInfo(attack);
        }
    }
    /// <summary>
    /// 设置HP UI
    /// </summary>
    /// <param name="hp"></param>
    public void SetHpUI(int hp, bool anim = false, int beforeHp = 0)
    {
        // Same pop and count-up as SetAttack. MaxHp is read on every tween step, so the bar uses
        // whatever MaxHp is while it animates.
        if (anim)
        {
            HpUI.HpText.transform.DOScale(1.4f, 0.3f).OnComplete(() =>
            {
                HpUI.HpText.transform.DOScale(1f, 0.3f);
            });
            DOTween.To(() => beforeHp, value =>
            {
                HpUI.SetHp(value, MaxHp);
            }, hp, 1.0f);
        }
        else
        {
            HpUI.SetHp(hp, MaxHp);
        }
    }
    public void SetMyUIPoint(Color color)
    {
        // Creates this car's map marker and takes its first child Text as the rank label that
        // ShowMyUIPoint writes.
        MyUIPoint = MonoSingleton_OnlyGM<UIManager>.instance.CreateEnemyPoint(transform.position, color);
        RankText = MyUIPoint.GetComponentInChildren<Text>();
    }
    /// <summary>
    /// 刷新车子模型
    /// </summary>
    public void ResetCarModel()
    {
        // Toggling both models off and back on reruns their enable logic; both are left active
        // afterwards.
        CarModel.gameObject.SetActive(false);
        CarBoomModel.gameObject.SetActive(false);
        CarModel.gameObject.SetActive(true);
        CarBoomModel.gameObject.SetActive(true);
    }
    /// <summary>
    /// 显示车的炸弹形态
    /// </summary>
    public void ShowBoom(bool showBoom)
    {
        // CarBoomModel is null until SetCarSkinState runs, and OnEnable can call this before then.
        if (CarBoomModel == null)
            return;
        if (showBoom)
        {
            // Places the wreck under the car at ground height (y = 0), keeping the model's x and
            // z.
            CarBoomModel.localPosition = new Vector3(CarModel.localPosition.x, 0, CarModel.localPosition.z);
        }
        CarBoomModel.gameObject.SetActive(showBoom);
        CarModel.gameObject.SetActive(!showBoom);
    }
    /// <summary>
    /// 开始复活倒计时
    /// </summary>
    /// <param name="time"></param>
    public void BeginRebirth(int time)
    {
        // The rebirth counter is raised even when the match has ended; after the end nothing else
        // happens.
        MonoSingleton_OnlyGM<Global>.instance.ReBirthTime++;
        if (MonoSingleton_OnlyGM<Global>.instance.IsEnd)
            return;
        ReBirthSelf();
        StartCoroutine(ReBirth(time));
    }
    public void ReBirthSelf()
    {
        // The car is disabled while it is moved and reset; enabling it again triggers OnEnable,
        // which clears IsDie and hides the wreck.
        gameObject.SetActive(false);
        // In NoTimeLimit mode stats survive a rebirth; in other modes they go back to defaults.
        if (MonoSingleton_OnlyGM<Global>.instance.GameModel != GAMEMODE.NoTimeLimit)
        {
            ResetStatus();
        }
        float border = 30;
        float borderBottom = 45;
        // Random respawn inside the terrain: x from 30 to Width-30 and z from 35 (45-10) to
        // Height-45.
        this.transform.position = new Vector3(UnityEngine.Random.Range(border, GameTerrainConfig.Width - border), 0, UnityEngine.Random.Range(borderBottom - 10, GameTerrainConfig.Height - borderBottom));
        this.transform.localRotation = Quaternion.identity;
        // Resets the model's world rotation as well, since only the root's local rotation is set
        // above.
        CarModel.rotation = Quaternion.identity;
        UIFollow.gameObject.SetActive(true);
        gameObject.SetActive(true);
        SetInBirthAnim(true);
    }

    public IEnumerator ReBirth(int time)
    {
        // Invulnerable for the countdown plus two more seconds. With time 3, the UI shows 3, 2, 1,
        // the rebirth animation stops at 3 s and invulnerability ends at 5 s.
        ChBuff.IsInGod = true;
        ChBuff.ShowInReBirth(true);
        // One WaitForSeconds is reused for every one-second wait.
        WaitForSeconds OneSecond = new WaitForSeconds(1);
        for (int i = time; i > 0; i--)
        {
            MonoSingleton_OnlyGM<UIManager>.instance.ShowTimeExCutDown(i);
            yield return OneSecond;
        }
        SetInBirthAnim(false);
        for (int i = 2; i > 0; i--)
        {
            yield return OneSecond;
        }
        ChBuff.IsInGod = false;
        ChBuff.ShowInReBirth(false);
    }
    /// <summary>
    /// 重置车子皮肤材质
    /// </summary>
    void SetCarMat()
    {
        // Special skins keep the materials from their own models; only regular skins take the
        // level and skin material from ResourceManager.
        if (ItemManager.CheckIsSpSkin(CarLevel))
            return;
        CharacterModel[] carModels = GetComponentsInChildren<CharacterModel>();
        foreach (var carModel in carModels)
        {
            // Assigns every CharacterModel child the same shared skin material.
            carModel.GetComponent<MeshRenderer>().material = MonoSingleton_OnlyGM<ResourceManager>.instance.GetSkinMat(CarLevel, SkinIndex);
        }
    }
    /// <summary>
    /// 设置车子的尾迹
    /// </summary>
    /// <param name="mat"></param>
    void SetPathMat(Material mat)
    {
        // The trail drawer uses this material for the points it lays down.
        _characterDrawPath.PointMat = mat;
    }
    /// <summary>
    /// 加载洼土特效，告诉玩家车子正在出生
    /// </summary>
    public void LoadWaTuFX()
    {
        // Spawns the dust effect as a child, slightly ahead and above the car, so it follows the
        // car.
        UnityEngine.GameObject.Instantiate(UnityEngine.Resources.Load<GameObject>("Fx/vfx_watu"), transform.position + transform.forward * 0.2f + transform.up * 0.1f, transform.rotation, transform);

    }
    /// <summary>
    /// 回血
    /// </summary>
    public void CheckHpResume()
    {
        // A hit delays the next regeneration tick to 5 s from now, shorter than the 8 s between
        // regular ticks.
        HpResumeDurTime = 5f;
    }
    /// <summary>
    /// 受伤变红时的显示
    /// </summary>
    /// <param name="show"></param>
    public void ShowDamageEffect(bool show = true)
    {
        if (show)
        {
            // Turns the effect off first so a repeat hit re-enables it and its enable logic runs
            // again.
            ChBuff.DamageEffect.SetActive(false);
            // The flash lasts 0.6 s and swaps between red and white every 0.1 s, about six swaps.
            DamageEffectTime = 0.6f;
            NextChangeTime = ChangeDur;
            ChangeRed = true;
        }
        else
        {
            // Ending the flash forces the car back to white and clears all flash timers.
            CarColor = Color.white;
            ChangeRed = false;
            DamageEffectTime = 0;
            NextChangeTime = 0;
        }
        ChBuff.DamageEffect.SetActive(show);
    }
    private bool canUseRecover = true;
    private bool canUseWudi = true;
    private bool canUseWeapon = true;
    public void Update()
    {
        if (IsDie)
            return;
        // Time since the last length tip, compared against ShowTipsDur in CollectLength.
        CurTipsTime += Time.deltaTime;


        if (DamageEffectTime > 0)
        {
            NextChangeTime -= Time.deltaTime;
            if (NextChangeTime <= 0)
            {
                NextChangeTime = ChangeDur;
                ChangeRed = !ChangeRed;
            }
            // Eases toward the current target colour at 15*deltaTime per frame instead of
            // snapping.
            CarColor = Color.Lerp(CarColor, ChangeRed ? Color.red : Color.white, 15 * Time.deltaTime);
            DamageEffectTime -= Time.deltaTime;
            if (DamageEffectTime <= 0)
            {
                ShowDamageEffect(false);
            }
        }

        // Regeneration loop: count down, and at zero heal once; HpResume then sets the next tick 8
        // s out.
        if (HpResumeDurTime > 0)
        {
            HpResumeDurTime -= Time.deltaTime;
        }
        else
        {
            HpResume();
        }

        // A value of exactly 0 still passes this test, so one PlayLostControll(false) call
        // follows; after that the timer is negative and the block is skipped.
        if (LostControllTime >= 0)
        {
            LostControllTime -= Time.deltaTime;
            if (LostControllTime <= 0)
            {
                PlayLostControll(false);
            }
        }
        if (SpeedDownTime > 0)
        {
            SpeedDownTime -= Time.deltaTime;
            // The slow ends only when the timer drops below zero.
            if (SpeedDownTime < 0)
            {
                SpeedDownEffect(false);
            }
        }
        if (IsInKilling)
        {
            KillingTime += Time.deltaTime;
            if (KillingTime >= 15)
            {
                KillingNum = 0;
                IsInKilling = false;
                KillingTime = 0;
            }
        }

        // Recover cooldown. The flag is set when the recover buff ends, the timer runs up to
        // recoverCd, then the skill can be used again.
        if (startCountRecoverCD)
        {
            if (recoverTimer < recoverCd)
            {
                recoverTimer += Time.deltaTime;
            }
            else
            {
                startCountRecoverCD = false;
                recoverTimer = 0;
                canUseRecover = true;
            }
        }

        // Invulnerability cooldown, started when the god buff from ShowWudiEffect ends.
        if (startCountWudiCD)
        {
            if (wudiTimer < wudiCd)
            {
                wudiTimer += Time.deltaTime;
            }
            else
            {
                startCountWudiCD = false;
                wudiTimer = 0;
                canUseWudi = true;
            }
        }

        // Weapon cooldown, shared by the banana, missile and spike skills and started as soon as
        // one of them is used.
        if (startCountWeaponCD)
        {
            if (weaponTimer < weaponCd)
            {
                weaponTimer += Time.deltaTime;
            }
            else
            {
                startCountWeaponCD = false;
                weaponTimer = 0;
                canUseWeapon = true;
            }
        }

        // Pressing L switches the drone to patrol, if this car has one.
        if (Input.GetKeyUp(KeyCode.L) && uav != null)
        {
            uav.isPatrol = true;
        }
    }

    private float recoverCd;
    private bool startCountRecoverCD;
    private float recoverTimer = 0f;
    private float recoverNum = 0f;
    public void HpResume()
    {
        // Heals HpResumNum (truncated to an int), capped at MaxHp. Example: Hp 95, MaxHp 100,
        // HpResumNum 10.7 gives a change of 10 and Hp 100, while the tip still shows +10.
        if (Hp < MaxHp)
        {
            var hpbefore_ = Hp;
            int HpChange = (int)HpResumNum;
            Hp = (Hp + HpChange) > MaxHp ? MaxHp : Hp + HpChange;
            MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel("+" + HpChange.ToString(), GetTipsShowPoint());
            SetHpUI(Hp, true, hpbefore_);
        }
        // The next tick is set 8 s out even when Hp was already full.
        HpResumeDurTime = 8f;
    }

    private float wudiCd;
    private bool startCountWudiCD;
    private float wudiTimer = 0f;

    private float weaponCd;
    private bool startCountWeaponCD;
    private float weaponTimer = 0f;

    private Transform _bananaTarget;
    /// <summary>
    /// Each kill grows the car by 0.05 in scale and starts the streak timer if none runs. The
    /// attack label is animated from the same value, so it only pops.
    /// </summary>
    public void CheckKilling(int num)
    {
        IsInKilling = true;
        // Uniform scale taken from the x component, so all three axes are kept equal.
        transform.localScale = Vector3.one * (transform.localScale.x + 0.05f);
        int AttackBefore = Attack;
        SetAttack(Attack, true, AttackBefore);
        // Recomputes the power score from the current stats after the kill.
        ReflashSword();
        KillingNum++;
    }

    public void CollectLength(int addLength, bool ShowTips = false)
    {
        // A tip shows only when ShowTips is true and more than 0.5 s has passed since the last
        // one.
        if (CurTipsTime > ShowTipsDur & ShowTips)
        {
            MonoSingleton_OnlyGM<UIManager>.instance.CreateTipsLabel(string.Format("+{0:G}米", addLength), GetTipsShowPoint());
            CurTipsTime = 0;
        }
        this.MaxLength += addLength;
        // MaxLength is updated first, so the ratio uses the new tier. Example: MaxLength 195 plus
        // 10 becomes 205, the ratio is 0.5, and RoadLength grows by 5.
        this.RoadLength += addLength * LengthRatio;
        // The scale grows by addLength * 0.0034 * 0.5 per unit. Adding 100 grows it by 0.17.
        // Growth stops once the result would pass 2.
        float newScale = transform.localScale.x + addLength * ScaleRatio * _LengthScale;
        if (newScale <= 2)
        {
            transform.localScale = new Vector3(newScale, newScale, newScale);
        }

    }
    /// <summary>
    /// 拾取了小零件，回复血量
    /// </summary>
    public void GetPartHp(bool showTips = true)
    {
        var hpbefore_ = Hp;
      
        // Heals 2% of MaxHp truncated to an int, capped at MaxHp. Example: MaxHp 1000 gives +20.
        int HpChange = (int)(MaxHp * 0.02f);
        Hp = (Hp + HpChange) > MaxHp ? MaxHp : Hp + HpChange;
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel("+" + (MaxHp * 0.02f).ToString("f0"), GetTipsShowPoint());
        SetHpUI(Hp, true, hpbefore_);
        // The heal effect is spaced at least 0.2 s apart so rapid pickups do not stack effects.
        if (showTips && Time.timeSinceLevelLoad - LastHpEffectTime > 0.2f)
        {
            LastHpEffectTime = Time.timeSinceLevelLoad;
            MonoSingleton_OnlyGM<EffectManager>.instance.CreateJiaXueEffect(transform.position, transform.rotation);
        }
    }
    /// <summary>
    /// 拾取了小零件，增加攻击力
    /// </summary>
    public void GetPartAttack(bool showTips = true)
    {
        var attackbefore_ = Attack;
     
        // Adds 2% of DefaultAttack with a minimum of 1, so growth is linear rather than
        // compounding. DefaultAttack 30 gives +1, 200 gives +4.
        Attack += (int)((DefaultAttack * 0.02f) >= 1 ? (DefaultAttack * 0.02f) : 1);
        SetAttack(Attack, true, attackbefore_);
    }
    /// <summary>
    /// 造成伤害
    /// </summary>
    /// <param name="damage">攻击者攻击力</param>
    /// <param name="isCrit"></param>
    /// <param name="showEffect"></param>
    /// <returns></returns>
    public bool Damage(int damage, bool isCrit = false, bool showEffect = false)
    {
        // Defence takes off half its value. Example: damage 100 with Defence 30 gives 85.
        damage = (int)(damage - Defence / 2);
        if (chBuilder.WheelPartID == 30004)
        {
            // Wheel part 30004 removes a level-scaled share. With a ratio of 0.2, 85 loses 17 and
            // becomes 68.
            float ratio = Singleton<GetAllSkillCfg>.Instance.GetAddition(30004, Singleton<CarComponentManager>.Instance.CheckSkillLevel(chBuilder.WheelLev) - 1);
            int share = (int)(damage * ratio);
            damage -= share;
        }
        // Body part 10007 starts invulnerability on any hit while its cooldown allows.
        if (chBuilder.BodyPartID == 10007 && canUseWudi)
        {
            ShowWudiEffect();
        }
        // Body part 10006 heals for 3 s; after that the repeating heal is cancelled and its
        // cooldown begins.
        if (chBuilder.BodyPartID == 10006 && canUseRecover)
        {
            ChBuff.RecoverBuff.SetActive(true);
            ShowRecoverEffect();
            Scheduler.Instance.RunOnce(() =>
            {
                ChBuff.RecoverBuff.SetActive(false);
                CancelInvoke("ShowRecoverNum");
                startCountRecoverCD = true;
            }, 3f);
        }
        // Floor of 8% of MaxHp, applied after the reductions. With MaxHp 1000 the 68 above becomes
        // 80.
        if (damage <= (int)(MaxHp * 0.08f))
        {
            damage = (int)(MaxHp * 0.08f);
        }
        if (showEffect)
        {
            MonoSingleton_OnlyGM<UIManager>.instance.CreateHurtTipsLabel("-" + damage, GetTipsShowPoint(), isCrit);
        }
        int HpBefore = Hp;
        // Hp is clamped at 0, and the return value tells the caller the car died; this method
        // handles no death itself.
        Hp -= damage;
        if (Hp <= 0)
            Hp = 0;
        SetHpUI(Hp, true, HpBefore);
        // Any hit postpones the next regeneration tick.
        CheckHpResume();
        return Hp <= 0;
    }
    /// <summary>
    /// 创建Buff提示
    /// </summary>
    /// <param name="buffType"></param>
    public void CreateBuffTips(BuffType buffType)
    {
        MonoSingleton_OnlyGM<UIManager>.instance.CreateBuffTips(buffType, GetTipsShowPoint());
    }
    /// <summary>
    /// 失去操控效果
    /// </summary>
    /// <param name="show"></param>
    public void PlayLostControll(bool show = true)
    {
        // Shows or hides the lost-control debuff and drives the "zhuan" animator bool; animator
        // must be set by a build method.
        ChBuff.LostControllDebuff.SetActive(show);
        animator.SetBool("zhuan", show);
    }
    /// <summary>
    /// 减速Debuff
    /// </summary>
    /// <param name="show"></param>
    public void SpeedDownEffect(bool show = true)
    {
        if (chBuilder.BodyPartID == 10004)
        {
            float ratio = Singleton<GetAllSkillCfg>.Instance.GetAddition(10004, Singleton<CarComponentManager>.Instance.CheckSkillLevel(chBuilder.BodyLev) - 1);
        }
    }
    /// <summary>
    /// AI车辆死亡
    /// </summary>
    public void Die()
    {
        if (!IsDie)
        {
            // Runs only once per life. Random.Range with ints excludes the upper bound, so the
            // animator bool is "die1" or "die2".
            PlayLostControll(false); IsDie = true;
            animator.SetBool("die" + UnityEngine.Random.Range(1, 3).ToString("f0"), true);
        }
    }

    public void SetInBirthAnim(bool rebirth)
    {
        InReBirth = rebirth;
        // Also used by ReBirth to end the rebirth animation when the countdown finishes.
        animator.SetBool("rebirth", rebirth);
    }

    /// <summary>
    /// 清除自己的格子与技能BUFF
    /// </summary>
    /// <param name="cleanAll">是否清除摄像机对应的组件，每一局会重新生成，所以在重置的时候需要清除摄像机的组件，在Cleanself中不需要清除</param>
    public void CleanMySelf(bool cleanAll = true)
    {
        // Clears trail points, skill and regular buffs and the speed-up effect. The follow UI is
        // hidden only when cleanAll is true.
        _characterDrawPath.ClearPoints();
        GetComponent<CharacterSkill>().CleanSkillBuff();
        ChBuff.CleanBuff();
        ChMotor.ShowSpeedUpFx(false);
        if (cleanAll)
        {
            UIFollow.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 重置状态
    /// </summary>
    public void ResetStatus()
    {
        // CancelInvoke stops a running ShowRecoverNum. Scale, length, kills, attack and HP go back
        // to defaults and the timers are zeroed.
        CancelInvoke();
        transform.localScale = Vector3.one;
        MaxLength = DefaultMax;
        RoadLength = DefaultMax;
        KillNum = 0;
        IsInKilling = false;
        KillingTime = 0;
        SaveKillNum = 0;
        Attack = DefaultAttack;
        MaxHp = DefaultMaxHp;
        Hp = MaxHp;
        LostControllTime = 0;
        SpeedDownTime = 0;
        DuQiCeng = 0;
        ChBuff.IsInBodyGod = false;
        ChBuff.IsInRoadGod = false;
        SpeedDownEffect(false);
        ShowDamageEffect(false);
        // HpUI may not exist yet, since this can run before CreateHpUI.
        if (HpUI != null)
        {
            SetHpUI(MaxHp);
        }
    }
    /// <summary>
    /// 加载在Level等级时，车子的炸弹模型
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    public Transform LoadBoomModelInLevel(int lv)
    {
        // Instantiated with worldPositionStays false, so the prefab's local offset under the car
        // is kept.
        GameObject boomPre = MonoSingleton_OnlyGM<ResourceManager>.instance.GetBoomModelInLeve(lv);
        return UnityEngine.GameObject.Instantiate(boomPre, transform, false).transform;
    }
    /// <summary>
    /// 创建车子被炸后的零件
    /// </summary>
    public void CreateParts(Transform Killer)
    {
        int PartsNumber = 10;
        // Always drops 10 parts in this car's skin. The coroutine runs on Global, so it keeps
        // going after this car is deactivated; Killer must carry a CharacterStatus.
        GameObject[] _Parts = MonoSingleton_OnlyGM<ItemManager>.instance.CreateParts(transform.position, SkinIndex, PartsNumber);
        MonoSingleton_OnlyGM<Global>.instance.StartCoroutine(MyEatParts(Killer.GetComponent<CharacterStatus>(), _Parts));

    }
    /// <summary>
    /// 零件破碎之后爆炸，零件被击杀者吸收。这里写成了yelid 因为下一步也要生成零件
    /// </summary>
    /// <param name="Eater"></param>
    /// <param name="Parts"></param>
    /// <returns></returns>
    IEnumerator MyEatParts(CharacterStatus Eater, GameObject[] Parts)
    {
        // After one second, parts are handed to the eater one per frame, and the eater's IsDie is
        // checked before each part.
        yield return new WaitForSeconds(1);
        for (int i = 0; i < Parts.Length; i++)
        {
            if (!Eater.IsDie)
            {
                Parts[i].GetComponent<SceneResource>().SetKillerEat(Eater.transform);
            }
            yield return null;
        }
    }
    /// <summary>
    /// 玩家撞击陷阱伤害更改
    /// </summary>
    public void PlayerHurtDamage()
    {
        int hpbefore = Hp;

        // A trap removes a tenth of MaxHp by integer division (MaxHp 105 gives 10) and ignores
        // Defence and the 8% floor used by Damage.
        int hpchange_ = MaxHp / 10;
        Hp -= hpchange_;
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHurtTipsLabel("-" + hpchange_, GetTipsShowPoint(), false);
        CheckHpResume();
        SetHpUI(Hp, true, hpbefore);
        if (Hp <= 0)
        {
            // In the first game the player is reset in place instead of dying: stats restored,
            // moved to a fixed point, and both the transform and the motor's nowPoint set to it.
            if (MonoSingleton_OnlyGM<Global>.instance.IsFirstGame)
            {
                ResetStatus();
        
                transform.position = new Vector3(70, 0f, 40);
                GetComponent<CharacterMotor>().nowPoint = new Vector3(70, 0f, 40);
                CleanMySelf(false);
            }
            else
            {
                // Otherwise this is a real player death: wreck and effect shown, stats reset, and
                // the end screen shown with the remaining enemy count.
                IsDie = true;
                CleanMySelf();
                MonoSingleton_OnlyGM<EffectManager>.instance.CreateDieEffect(transform.position, transform.rotation);
                ShowBoom(true);
                // The explosion sound is played 0.1 s after the wreck appears.
                Scheduler.Instance.RunOnce(() =>
                {
                    SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.CarBoom, 1f);
                }, 0.1f);
                ResetStatus();
                MonoSingleton_OnlyGM<Global>.instance.ShowEnd(false, 1, MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft);
            }

        }
    }
    /// <summary>
    /// AI车子撞击陷阱的伤害
    /// </summary>
    public void EnemyHurtDamage()
    {
        // Guard so a dead AI car cannot be hurt or counted twice.
        if (IsDie)
            return;
        int hpchange_ = MaxHp / 10;
        Hp -= hpchange_;
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHurtTipsLabel("-" + hpchange_, GetTipsShowPoint(), false);
        SetHpUI(Hp);
        CheckHpResume();
        if (Hp <= 0)
        {
            IsDie = true;
            // The remaining-car count drops before SetCarNum refreshes it.
            MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft--;
            CleanMySelf();
            ResetStatus();
            MonoSingleton_OnlyGM<Global>.instance.SetCarNum();
            StopFSM();
            ShowMyUIPoint(false);
            // AI cars that die off screen are returned to the pool without a wreck effect. Only
            // cars that die on screen get the wreck and the sound.
            if (MonoSingleton_OnlyGM<Global>.instance.IsOutSideWithWorldPosition(transform.position))
            {
                MonoSingleton_OnlyGM<EnemyManager>.instance.CollectEnemy(gameObject);
                return;
            }
            MonoSingleton_OnlyGM<EffectManager>.instance.CreateDieEffect(transform.position, transform.rotation);
            ShowBoom(true);
            Scheduler.Instance.RunOnce(() =>
            {
                SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.CarBoom, 0.6f);
            }, 0.1f);
            MonoSingleton_OnlyGM<EnemyManager>.instance.CollectEnemy(gameObject);
        }
    }



    public void InitSkillSpeedUp()
    {
        // Config strings hold "duration,cd". Example: init "3,10", delta "0.5,-1" at level 3
        // (addCount 2) give duration 4 and cd 8.
        var SkillConfig = Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(30005);
        string[] DeltaNum = SkillConfig.DeltaNum.Split(',');
        string[] InitNum = SkillConfig.initNum.Split(',');

        // Level 1 gives addCount 0, so a level-1 part uses the init values alone.
        int addCount = Singleton<CarComponentManager>.Instance.CheckSkillLevel(chBuilder.WheelLev) - 1;
        float countTime = (float)(double.Parse(InitNum[0]) + double.Parse(DeltaNum[0]) * addCount);
        int CD = (int.Parse(InitNum[1]) + int.Parse(DeltaNum[1]) * addCount);
        AutoUseSkillSpeedUp(countTime, CD);
    }


    /// <summary>
    /// Reschedules itself, so one call starts a cycle that repeats every duration + cd seconds, 12
    /// s in the example above.
    /// </summary>
    public void AutoUseSkillSpeedUp(float duration, float cd)
    {
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel(Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(30005).SkillName, GetTipsShowPoint());
        var buffCountDown = ChBuff.ShowOtherBuffCutDown(BuffType.SpeedUp, duration, duration);
        // The +0.2 boost here is undone by the matching -0.2 after duration.
        ChMotor.SpeedUp(0.2f);
        ChBuff.SpeedUpBuff.SetActive(true);
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.SpeedUp, 1f);

        Scheduler.Instance.RunOnce(() =>
        {
            ChMotor.SpeedUp(-0.2f);
            ChBuff.SpeedUpBuff.SetActive(false);
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(buffCountDown.gameObject);
        }, duration);

        Scheduler.Instance.RunOnce(() =>
        {
            AutoUseSkillSpeedUp(duration, cd);
        }, duration + cd);
    }

    public void ShowRecoverEffect()
    {
        // Sets canUseRecover false at once so repeated hits do not restart the buff until the
        // cooldown in Update re-enables it.
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel(Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(10006).SkillName, GetTipsShowPoint());
        canUseRecover = false;

        var SkillConfig = Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(10006);
        string[] DeltaNum = SkillConfig.DeltaNum.Split(',');
        string[] InitNum = SkillConfig.initNum.Split(',');

        int addCount = Singleton<CarComponentManager>.Instance.CheckSkillLevel(chBuilder.BodyLev) - 1;
        // The first value is a percent of MaxHp per tick, so "5" gives 0.05. The second value is
        // the cooldown in seconds.
        float percentage = (float)(double.Parse(InitNum[0]) + double.Parse(DeltaNum[0]) * addCount) / 100f;
        int CD = (int.Parse(InitNum[1]) + int.Parse(DeltaNum[1]) * addCount);

        recoverCd = CD;
        recoverNum = percentage;
        // Heals at once and then every second until Damage's scheduled callback cancels it after 3
        // s.
        InvokeRepeating("ShowRecoverNum",0f,1f);
       

        var buffCountDown = ChBuff.ShowOtherBuffCutDown(BuffType.Recover, 3, 3);
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.Recover, 1f);
        Scheduler.Instance.RunOnce(() =>
        {
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(buffCountDown.gameObject);
        }, 3f);
    }
    public void ShowRecoverNum()
    {
        var hpbefore_ = Hp;

        // Heals recoverNum of MaxHp, capped. Example: MaxHp 1000 and 0.05 give +50.
        Hp = (Hp + (int)(MaxHp * recoverNum)) > MaxHp ? MaxHp : Hp + (int)(MaxHp * recoverNum);
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel("+" + Utility.GetNumString((int)(MaxHp * recoverNum)), GetTipsShowPoint());

        SetHpUI(Hp, true, hpbefore_);
    }
    public void ShowWudiEffect()
    {
        // IsInSkillGod and the god buff last countTime seconds; the cooldown starts only after
        // that.
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel(Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(10007).SkillName, GetTipsShowPoint());
        ChBuff.GodBuff.SetActive(true);
        IsInSkillGod = true;
        canUseWudi = false;

        var SkillConfig = Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(10007);
        string[] DeltaNum = SkillConfig.DeltaNum.Split(',');
        string[] InitNum = SkillConfig.initNum.Split(',');

        int addCount = Singleton<CarComponentManager>.Instance.CheckSkillLevel(chBuilder.BodyLev) - 1;
        float countTime = (float)(double.Parse(InitNum[0]) + double.Parse(DeltaNum[0]) * addCount);
        int CD = (int.Parse(InitNum[1]) + int.Parse(DeltaNum[1]) * addCount);

        wudiCd = CD;
        var buffCountDown = ChBuff.ShowOtherBuffCutDown(BuffType.God, countTime, countTime);
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.Wudi, 1f);
        Scheduler.Instance.RunOnce(() =>
        {
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(buffCountDown.gameObject);
            ChBuff.GodBuff.SetActive(false);
            startCountWudiCD = true;
            IsInSkillGod = false;
        }, countTime);
    }
    public void UseBananaSkill()//throw banana skill
    {
        // Needs the weapon cooldown to be clear and a target in front; CheckCanUseBanana also
        // stores that target for SetTarget below.
        if (!canUseWeapon)
            return;
        if (!CheckCanUseBanana(this))
            return;
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHurtTipsLabel(Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(20006).SkillName, GetTipsShowPoint(), true);
        startCountWeaponCD = true;
        canUseWeapon = false;

        var SkillConfig = Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(20006);
        string[] DeltaNum = SkillConfig.DeltaNum.Split(',');
        string[] InitNum = SkillConfig.initNum.Split(',');

        int addCount = Singleton<CarComponentManager>.Instance.CheckSkillLevel(chBuilder.WeaponLev) - 1;
        // The first config value is the banana's effect time and the second its cooldown.
        float countTime = (float)(double.Parse(InitNum[0]) + double.Parse(DeltaNum[0]) * addCount);
        int CD = (int.Parse(InitNum[1]) + int.Parse(DeltaNum[1]) * addCount);

        weaponCd = CD;

        Banana banana = MonoSingleton_OnlyGM<ItemManager>.instance.CreateBanana(transform.position, CompareTag("EnemyBody")).GetComponent<Banana>();
        banana.EffectTime = countTime;
        banana.Owner = this;
        banana.SetTarget(_bananaTarget);
    }
    public void UseMissileSkill()//throw Missile skill
    {
        if (!canUseWeapon)
            return;
        // Uses the same forward target search as the banana.
        if (!CheckCanUseBanana(this))
            return;
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHurtTipsLabel(Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(20007).SkillName, GetTipsShowPoint(), true);
        startCountWeaponCD = true;
        canUseWeapon = false;

        var SkillConfig = Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(20007);
        string[] DeltaNum = SkillConfig.DeltaNum.Split(',');
        string[] InitNum = SkillConfig.initNum.Split(',');

        int addCount = Singleton<CarComponentManager>.Instance.CheckSkillLevel(chBuilder.WeaponLev) - 1;
        // Parsed as ints here, so both config values must be whole numbers. Example: init "30,2"
        // gives a 0.3 slow lasting 2 s. The cooldown is fixed at 20.
        float speedDown = (int.Parse(InitNum[0]) + int.Parse(DeltaNum[0]) * addCount) / 100f;
        int time = int.Parse(InitNum[1]) + int.Parse(DeltaNum[1]) * addCount;
        int CD = 20;

        weaponCd = CD;
        Missile missile = MonoSingleton_OnlyGM<ItemManager>.instance.CreateDaodan(transform.position, false).GetComponent<Missile>();
        missile.EffectTime = time;
        missile.speedDownRatio = speedDown;
        missile.Owner = this;
        missile.SetTarget(_bananaTarget);
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.MissileLaunch, 1f);

    }
    public void UseDiciSkill()
    {
        // No target is needed; the spike lands 15 units straight ahead of the car.
        if (!canUseWeapon)
            return;
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHurtTipsLabel(Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(20005).SkillName, GetTipsShowPoint(), true);
        startCountWeaponCD = true;
        canUseWeapon = false;

        var SkillConfig = Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(20005);
        int addCount = Singleton<CarComponentManager>.Instance.CheckSkillLevel(chBuilder.WeaponLev) - 1;
        // The config is a single number, the share of Attack the spike deals. Example: 1.5 with
        // Attack 40 gives 60.
        float percent = (float)(double.Parse(SkillConfig.initNum) + double.Parse(SkillConfig.DeltaNum) * addCount);
        int CD = 20;


        weaponCd = CD;
        Dici dici = MonoSingleton_OnlyGM<ItemManager>.instance.CreateDici(transform.position, !CompareTag("EnemyBody")).GetComponent<Dici>();
        dici.EffectTime = 3;
        dici.Attack = (int)(Attack * percent);
        dici.Owner = this;
        dici.JumpToPoint(transform.position + Quaternion.Euler(0f, 0f, 0f) * transform.forward * 15f);
    }

    public bool CheckCanUseBanana(CharacterStatus characterStatus)
    {
        // Searches a 20-unit sphere filtered by a physics layer mask. Each hit collider must carry
        // a CharacterStatus on the same object.
        Collider[] colliders = Physics.OverlapSphere(characterStatus.transform.position, 20.0f, 262144);

        Transform target = null;
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].transform != characterStatus.transform)
            {
                // Keeps only living cars within 50 degrees of the forward direction, then picks
                // the nearest by squared distance.
                if (Vector3.Angle(characterStatus.transform.forward, colliders[i].transform.position - characterStatus.transform.position) > 50)
                    continue;
                if (colliders[i].GetComponent<CharacterStatus>().IsDie)
                    continue;
                if (target == null)
                {
                    target = colliders[i].transform;
                }
                else if (Vector3.SqrMagnitude(colliders[i].transform.position - characterStatus.transform.position) < Vector3.SqrMagnitude(target.position - characterStatus.transform.position))
                {
                    target = colliders[i].transform;
                }
            }
        }
        // The stored target is cleared to null when nothing qualifies.
        _bananaTarget = target;
        return target != null;
    }

    public void PlayBeDiciAttacked(int attack, Transform killer)
    {
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.Dici, 1f);
        ChBuff.BaotaiDebuff.SetActive(true);

        // When the hit kills, the killer is credited, parts are dropped for it to absorb, and this
        // car goes through death, cleanup and reset.
        if (Damage(attack))
        {
            killer.GetComponent<CharacterStatus>().CheckKilling(1);
            killer.GetComponent<CharacterStatus>().KillNum++;

            // The kill text shows ten percent per kill, so three kills show "30%".
            MonoSingleton_OnlyGM<UIManager>.instance.SetKillText((killer.GetComponent<CharacterStatus>().KillNum * 10).ToString() + "%");
            CreateParts(killer);
            MonoSingleton_OnlyGM<EnemyManager>.Instance.ToTalLeft--;
            MonoSingleton_OnlyGM<Global>.instance.DieTime++;
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.Die);
            Die();
            CleanMySelf(true);
            StopFSM();
            ResetStatus();
            ShowMyUIPoint(false);
            MonoSingleton_OnlyGM<Global>.instance.SetCarNum();
        }
        Scheduler.Instance.RunOnce(() =>
        {
            ChBuff.BaotaiDebuff.SetActive(false);
        }, 1f);
    }
    public void PlayBeMissileAttacked(float speedDownRatio)
    {
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.MissileHit, 1f);
        // Turning the effect off first restarts it on a repeat hit.
        ChBuff.BingshuangdanDebuff.SetActive(false);
        ChBuff.BingshuangdanDebuff.SetActive(true);
        ChBuff.SpeedDownBuff.SetActive(true);

        // A ratio of 0.3 leaves 70% speed. Full speed comes back after this car's FreezeTime, not
        // the missile's own effect time.
        float speedRatio = 1.0f - speedDownRatio;
        ChMotor.SetSpeedRatio(speedRatio);

        Scheduler.Instance.RunOnce(() =>
        {
            ChBuff.BingshuangdanDebuff.SetActive(false);
            ChBuff.SpeedDownBuff.SetActive(false);
            ChMotor.SetSpeedRatio(1f);
        }, FreezeTime);
    }
}
