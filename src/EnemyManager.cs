/*
* 类：EnemyManager
* 功能：敌人的管理器
*/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Parameterless callback for CreateEvent and CollectEvent, raised when an enemy is added to or
/// removed from AllEnemy.
/// </summary>
public delegate void EnemyCDEvent();
/// <summary>
/// Pools, spawns, tracks and removes enemy cars and resolves their collisions. LoadData should run
/// before Init, since Init sizes the pool and the name list from the MaxEnemy that LoadData sets;
/// StartManager then begins timed spawning, and StopManager ends it and clears every tracked car.
/// </summary>
public class EnemyManager : MonoSingleton_OnlyGM<EnemyManager>
{
    //敌人的数量
    public Dictionary<int, int> EnemyDic = new Dictionary<int, int>// 当前场景的对象的数量
    {
        {0,10 },
        {1,15 },
        {2,20 },
        {3,25 },
        {4,25}

    };

    /// <summary>
    /// 玩家
    /// </summary>
    public Transform PlayerTransForm;
    /// <summary>
    /// 敌人的预制体
    /// </summary>
    public GameObject[] EnemyPrefabs;

    /// <summary>
    /// Single prefab pooled and spawned under the key "Enemy".
    /// </summary>
    public GameObject EnemyPrefab;
    /// <summary>
    /// 敌人初始化时创建多少个
    /// </summary>
    public int MaxEnemy = 30;
    /// <summary>
    /// 最大活跃数量
    /// </summary>
    public int MaxLiveEnemy = 10;
    /// <summary>
    /// 总数
    /// </summary>
    public int EnemyTotalNum;

    /// <summary>
    /// 还可以产生多少辆坦克
    /// </summary>
    public int LeftLivEnemy;
    /// <summary>
    /// 战区最大边界
    /// </summary>
    private float MaxX;

    /// <summary>
    /// Set in Init from the terrain size; GetBirthPoint draws random positions between Inner and
    /// these bounds minus Inner.
    /// </summary>
    private float MaxZ;

    /// <summary>
    /// Margin kept from each terrain edge for spawn points.
    /// </summary>
    private float Inner = 8;
    /// <summary>
    /// 可用的皮肤
    /// </summary>
    private int[] CanUseSkinIndex;
    /// <summary>
    /// 敌人出生点距离玩家的距离
    /// </summary>
    private float BirthFarPlayer = 50f;
    /// <summary>
    /// 所有役人的姓名
    /// </summary>
    public string[] AllNames;
    /// <summary>
    /// 剩余总数量
    /// </summary>
    public int ToTalLeft;
    /// <summary>
    /// 无限制时的数量
    /// </summary>
    public int NoLimitNum = 5;
    /// <summary>
    /// 回收前等待3.5秒
    /// </summary>
    private WaitForSeconds WaitBeforeCollect = new WaitForSeconds(3.5f);

    /// <summary>
    /// 所有的难度
    /// </summary>
    private int[] AILevelDatas = new int[20];


    /// <summary>
    /// 所有的Enemy脚本
    /// </summary>
    public List<CharacterStatus> AllEnemy = new List<CharacterStatus>();

    /// <summary>
    /// 增加角色事件
    /// </summary>
    public event EnemyCDEvent CreateEvent;
    /// <summary>
    /// 减少角色事件
    /// </summary>
    public event EnemyCDEvent CollectEvent;

    /// <summary>
    /// 加载数据
    /// </summary>
    public void LoadData()
    {
        // Scene level indexes EnemyDic: level 2 gives 20 - 1 = 19 pooled cars; a level missing
        // from the dictionary throws KeyNotFoundException.
        MaxEnemy = EnemyDic[Singleton<GlobaldataManager>.Instance.sceneLevel] - 1;
        SetAILevelModel();
        // ToTalLeft counts cars not yet destroyed for the car counter, LeftLivEnemy the spawns
        // still allowed in Normal mode; both start at MaxEnemy.
        ToTalLeft = MaxEnemy;
        LeftLivEnemy = MaxEnemy;
        SetLiveEnemyMax();
        if (MonoSingleton_OnlyGM<Global>.instance.GameModel == GAMEMODE.NoTimeLimit)
        {
            // In endless mode, every 15 s one level-1 and one level-2 entry become level 3.
            InvokeRepeating("EnemyLeveLUp", 15, 15);//累计增加难度
        }
    }

    /// <summary>
    /// 设置所有难度
    /// </summary>
    public void SetAILevelModel()
    {
        AILevelPack pack = Singleton<GetAILevelConfig>.Instance.GetAILevelPack();
        //依次设置数组中的内容，记录这些难度的内容的下表
        int index = 0;
        // Each count fills two slots, so LowLv 3, MidLv 4, HighLv 3 fill all 20 slots as six 1s,
        // eight 2s and six 3s; more than ten pairs in total would index past the array and throw,
        // and slots left unfilled keep the value 0.
        for (int i = 0; i < pack.LowLv; i++)
        {
            AILevelDatas[index] = 1;
            AILevelDatas[index + 1] = 1;
            index += 2;
        }
        for (int i = 0; i < pack.MidLv; i++)
        {
            AILevelDatas[index] = 2;
            AILevelDatas[index + 1] = 2;
            index += 2;
        }
        for (int i = 0; i < pack.HighLv; i++)
        {
            AILevelDatas[index] = 3;
            AILevelDatas[index + 1] = 3;
            index += 2;
        }
    }

    /// <summary>
    /// 无限制模式时智能体进化
    /// </summary>
    public void EnemyLeveLUp()
    {
        //第一步 检测数组中是否有难度1的，如果有，把其中一个标记为3
        //第二部 检测数组中是否有难度2的，如果有，把其中一个标记为3
        bool CanReSetOne = false;
        bool CanReSetTwo = false;
        // First pass only learns whether any 1 or any 2 exists, and stops once both have been
        // seen.
        for (int i = 0; i < AILevelDatas.Length; i++)
        {
            if (AILevelDatas[i] == 1)
            {
                CanReSetOne = true;
            }
            else if (AILevelDatas[i] == 2)
            {
                CanReSetTwo = true;
            }
            //防止多次循环，优化一些循环代码
            if (CanReSetOne && CanReSetTwo)
            {
                break;
            }
        }
        //如果没有需要更换的
        if (!CanReSetOne && !CanReSetTwo)
        {
            return;
        }
        // Second pass upgrades the first 1 and the first 2 in array order, at most one of each per
        // call; e.g. [1,1,2,2,…] becomes [3,1,3,2,…].
        for (int i = 0; i < AILevelDatas.Length; i++)
        {
            if (CanReSetOne && AILevelDatas[i] == 1)
            {
                AILevelDatas[i] = 3;
                CanReSetOne = false;
            }
            else if (CanReSetTwo && AILevelDatas[i] == 2)
            {
                AILevelDatas[i] = 3;
                CanReSetTwo = false;
            }
            //防止多次循环，优化一些循环代码
            if (!CanReSetOne && !CanReSetTwo)
            {
                break;
            }
        }
    }

    /// <summary>
    /// 设置最大活跃数量
    /// </summary>
    public void SetLiveEnemyMax()
    {
        // Both caps are forced to 10 whatever the mode, overriding the field defaults.
        MaxLiveEnemy = NoLimitNum = 10;
    }

    //获得智能模式
    private int GetAILevel()
    {
        // First game: every enemy gets level 1.
        if (MonoSingleton_OnlyGM<Global>.instance.IsFirstGame)
        {
            return 1;
        }
        // Uniform pick over the 20 slots, so a level's chance equals its share; six 3s give a 30%
        // chance of level 3.
        return AILevelDatas[Random.Range(0, AILevelDatas.Length)];
    }

    //初始化
    public void Init()
    {
        MaxX = GameTerrainConfig.Width;
        MaxZ = GameTerrainConfig.Height;
        // One name per pooled car, indexed by pool order in InitEnemys.
        AllNames = Singleton<GetAINameCfg>.Instance.GetNames(MaxEnemy + 1).ToArray();
        //初始化可以用的
        List<int> CanUse = new List<int>();

        // Skins 0 to 3 except the player's current one, so enemies never wear the player's skin;
        // if curSkinIndex is outside 0 to 3, all four remain.
        for (int i = 0; i < 4; i++)
        {
            if (i != Singleton<GlobaldataManager>.Instance.curSkinIndex)
            {
                CanUse.Add(i);
            }
        }
        CanUseSkinIndex = CanUse.ToArray();
        InitEnemys();
    }

    //初始化敌人对象
    private void InitEnemys()
    {
        //创建缓冲对象
        GameObject[] pool = new GameObject[MaxEnemy];
        // Every car is built and configured once here so later spawns only reset it; no instance
        // goes back to the pool until the second loop, so CreateObject in this loop cannot return
        // one already built.
        for (int i = 0; i < MaxEnemy; i++)
        {
            GameObject Enemy = GameObjectPool.instance.CreateObject("Enemy", EnemyPrefab, Vector3.zero, Quaternion.Euler(0, Random.Range(-180, 180), 0));
            CharacterStatus chStatus = Enemy.GetComponent<CharacterStatus>();
            // Models 2 and 5 are replaced by a draw from 7 to 11 (the integer Random.Range
            // excludes 12), so those two never appear on enemies.
            int carModelIndex = Random.Range(0,ResourceManager.instance.CarModels.Count);//随机的造型
            if(carModelIndex ==2|| carModelIndex ==5)
            {
                carModelIndex = Random.Range(7,12);
            }
            chStatus.BuildEnemyCar(Singleton<GetAIComponentConfig>.Instance.GetConfigPartID(0), Singleton<GetAIComponentConfig>.Instance.GetConfigPartID(1), Singleton<GetAIComponentConfig>.Instance.GetConfigPartID(2));
            chStatus.SetCarSkinState(carModelIndex, CanUseSkinIndex[Random.Range(0, CanUseSkinIndex.Length)]);
            chStatus.ResetStatus();
            chStatus.SetName(AllNames[i]);
            chStatus.CreateAttackInfo(chStatus.Attack);
            chStatus.CreateHpUI(chStatus.MaxHp);
            // Pooled cars keep their UI hidden and FSM stopped; CreateEnemy turns the UI and FSM
            // back on when it spawns one.
            chStatus.UIFollow.gameObject.SetActive(false);
            chStatus.SetMyUIPoint(ResourceManager.instance.GetSkinColor(chStatus.SkinIndex));
            chStatus.ShowMyUIPoint(false);
            chStatus.StopFSM();
            // Death callbacks point back here; DieEnd handles the wreck and its delayed
            // collection.
            chStatus.ChEvent.DieCompeleteEvent = DieCompelete;
            chStatus.ChEvent.DieEndEvent = DieEnd;
            // Every trigger hit on this car is routed to EnemyCrashObject.
            Enemy.GetComponent<EnemyCrash>().CrashCall = EnemyCrashObject;
            pool[i] = Enemy;
        }
        for (int i = 0; i < pool.Length; i++)
        {
            GameObjectPool.instance.CollectObject(pool[i]);
        }
    }

    /// <summary>
    /// 初始化创建
    /// </summary>
    /// <param name="cnum"></param>
    /// <returns></returns>
    public IEnumerator CreateEnemyWithNums(int cnum)
    {
        for (int i = 0; i < cnum; i++)
        {
            // Waits one frame before each spawn, spreading cnum spawns over cnum frames.
            yield return null;
            CreateEnemy();
        }
    }

    /// <summary>
    /// 开局时创建敌人
    /// </summary>
    /// <param name="init">是否初始化创建</param>
    /// <param name="initnum">初始化创建数量</param>
    public void StartManager(bool init = false, int initnum = 10)
    {
        //初始化创建则创建10个
        if (init)
        {
            StartCoroutine(CreateEnemyWithNums(initnum));
        }
        // Runs after 2 s, then every 1.5 s until StopManager cancels it; CreateEnemy enforces the
        // caps itself, so calls at the cap do nothing.
        InvokeRepeating("CreateEnemy", 2f, 1.5f);
    }

    public void CleanEnemy()
    {
        // Pending delayed collections would pool these cars a second time.
        StopAllCoroutines();
        // Each tracked car is killed, reset and pooled directly, bypassing CollectEnemy, so
        // CollectEvent is not raised; the live count is then zeroed.
        foreach (CharacterStatus chs in AllEnemy)
        {
            chs.Die();
            chs.ResetStatus();
            GameObjectPool.instance.CollectObject(chs.gameObject);
        }
        AllEnemy.Clear();
        EnemyTotalNum = 0;
    }

    /// <summary>
    /// 关卡内-结束
    /// </summary>
    public void StopManager()
    {
        // Spawning stops so AllEnemy stays empty after the cleanup.
        CancelInvoke("CreateEnemy");
        CleanEnemy();
    }
    /// <summary>
    /// Same as CreateEnemy, but the car appears 15 to 19 units from the player through
    /// GetNearBirthPoint.
    /// </summary>
    public void CreateNearEnemy()
    {
        if (MonoSingleton_OnlyGM<Global>.instance.GameModel == GAMEMODE.Normal)
        {
            // Normal-mode cap: with MaxLiveEnemy 10, spawning stops at 9 counted cars, and
            // LeftLivEnemy limits how many spawn over the whole level.
            if (EnemyTotalNum >= MaxLiveEnemy - 1)
            {
                return;
            }
            if (LeftLivEnemy <= 0)
            {
                return;
            }
            LeftLivEnemy--;
        }
        else
        {
            // Endless mode checks AllEnemy.Count instead; with NoLimitNum 10 a spawn still happens
            // at 10, so up to 11 cars can be tracked.
            if (AllEnemy.Count > NoLimitNum)
            {
                return;
            }
        }
        EnemyTotalNum++;
        Vector3 pos = GetNearBirthPoint();
        // Taken from the pool inactive and activated only at the end, after state, UI, AI level
        // and tracking are set and CreateEvent listeners have run.
        GameObject obj = GameObjectPool.instance.CreateObjectWithNoActivity("Enemy", EnemyPrefab, pos, Quaternion.Euler(0, Random.Range(-179, 180), 0));
        CharacterStatus chStatus = obj.GetComponent<CharacterStatus>();
        chStatus.ChMotor.ShowSpeedUpFx(false);
        chStatus.ResetStatus();
        chStatus.SetAttack(chStatus.Attack, false);
        chStatus.SetHpUI(chStatus.DefaultMaxHp, false);
        chStatus.UIFollow.gameObject.SetActive(true);
        // Difficulty is drawn anew for each spawn, so endless-mode upgrades affect later spawns.
        chStatus.Fsm.SetAiLevel(GetAILevel());
        chStatus.StartFSM();
        AllEnemy.Add(chStatus);
        if (CreateEvent != null)
        {
            CreateEvent();
        }
        obj.SetActive(true);
    }

    /// <summary>
    /// 创建一只敌人
    /// </summary>
    public void CreateEnemy()
    {
        if (MonoSingleton_OnlyGM<Global>.instance.GameModel == GAMEMODE.Normal)
        {
            if (EnemyTotalNum >= MaxLiveEnemy - 1)
            {
                return;
            }
            if (LeftLivEnemy <= 0)
            {
                return;
            }
            LeftLivEnemy--;
        }
        else
        {
            if (AllEnemy.Count > NoLimitNum)
            {
                return;
            }
        }
        EnemyTotalNum++;
        // Far spawn point, normally at least 50 units from the player.
        Vector3 pos = GetBirthPoint();
        GameObject obj = GameObjectPool.instance.CreateObjectWithNoActivity("Enemy", EnemyPrefab, pos, Quaternion.Euler(0, Random.Range(-179, 180), 0));
        CharacterStatus chStatus = obj.GetComponent<CharacterStatus>();
        chStatus.ChMotor.ShowSpeedUpFx(false);
        chStatus.ResetStatus();
        chStatus.SetAttack(chStatus.Attack, false);
        chStatus.SetHpUI(chStatus.DefaultMaxHp, false);
        chStatus.UIFollow.gameObject.SetActive(true);
        chStatus.Fsm.SetAiLevel(GetAILevel());
        chStatus.StartFSM();
        AllEnemy.Add(chStatus);
        if (CreateEvent != null)
        {
            CreateEvent();
        }
        obj.SetActive(true);
    }

    public Vector3 GetNearBirthPoint()
    {
        // Tries eight directions from 0° in 45° steps at a whole-number distance of 15 to 19,
        // returning the first point inside the Inner margin.
        for (int i = 0; i < 360; i += 45)
        {
            Vector3 target = PlayerTransForm.position + (Quaternion.AngleAxis(i, Vector3.up) * Vector3.forward) * Random.Range(15, 20);
            if (target.x > Inner && target.x < GameTerrainConfig.Width - Inner && target.z < GameTerrainConfig.Height - Inner && target.z > Inner)
            {
                return target;
            }
        }
        // When every direction is out of bounds, the point (1,1,1) is returned.
        return Vector3.one;
    }
    /// <summary>
    /// 获得出生点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetBirthPoint()
    {
        // Random ground point (y 0) inside the margin.
        Vector3 pos = new Vector3(Random.Range(Inner, MaxX - Inner), 0, Random.Range(Inner, MaxZ - Inner));
        // Compares squared distances against 50² = 2500, avoiding a square root.
        if (Vector3.SqrMagnitude(pos - PlayerTransForm.position) >= BirthFarPlayer * BirthFarPlayer)
        {
            return pos;
        }
        else
        {
            // Too close: tries eight directions 50 units out, turned by a random whole-degree
            // offset of 0 to 359; the first in bounds wins, else the close random point is kept.
            float rotateAngle = Random.Range(0, 360);
            for (int i = 0; i < 360; i += 45)
            {
                // Candidates keep the player's y, unlike the random point.
                Vector3 target = PlayerTransForm.position + (Quaternion.AngleAxis(i, Vector3.up) * Quaternion.AngleAxis(rotateAngle, Vector3.up) * Vector3.forward) * BirthFarPlayer;
                if (target.x > Inner && target.x < GameTerrainConfig.Width - Inner && target.z < GameTerrainConfig.Height - Inner && target.z > Inner)
                {
                    return target;
                }
            }
            return pos;
        }
    }
    /// <summary>
    /// 对象回收管理器中
    /// </summary>
    /// <param name="Enemy">游戏对象</param>
    public void CollectEnemy(GameObject Enemy, float time = 0)
    {
        // The end check runs before this car leaves AllEnemy or the counts change.
        MonoSingleton_OnlyGM<Global>.instance.CheckGameEnd();
        // Any nonzero time takes the delayed path, whose wait is the fixed 3.5 s of
        // WaitBeforeCollect; the value of time is not used otherwise.
        if (time != 0)
        {
            StartCoroutine(CollectDelay(Enemy, time));
        }
        else
        {
            GameObjectPool.instance.CollectObject(Enemy);
            // Lowering the live count frees a Normal-mode spawn slot.
            EnemyTotalNum--;
            AllEnemy.Remove(Enemy.GetComponent<CharacterStatus>());
            if (CollectEvent != null)
            {
                CollectEvent();
            }
        }
    }

    public IEnumerator CollectDelay(GameObject Enemy, float time)
    {
        yield return WaitBeforeCollect;
        GameObjectPool.instance.CollectObject(Enemy);
        EnemyTotalNum--;
        AllEnemy.Remove(Enemy.GetComponent<CharacterStatus>());
        if (CollectEvent != null)
        {
            CollectEvent();
        }
    }

    /// <summary>
    /// Plays the death effect at the model's position, resets the car, shows the explosion and
    /// collects it after the delay so the wreck stays visible.
    /// </summary>
    public void DieEnd(CharacterStatus chStatus, Transform modeltarget)
    {
        //播放死亡动画
        EffectManager.instance.CreateDieEffect(modeltarget.position, chStatus.transform.rotation);
        //对象压缩
        chStatus.ResetStatus();
        chStatus.ShowBoom(true);
        CollectEnemy(chStatus.gameObject, 3.5f);
    }

    /// <summary>
    /// Left empty; enemy cleanup after death runs from DieEnd.
    /// </summary>
    public void DieCompelete(CharacterStatus chStatus, Transform modeltarget)
    {
    }

    /// <summary>
    /// 碰撞事件处理
    /// </summary>
    /// <param name="enemySt">与当前敌人碰撞的人的状态</param>
    /// <param name="crashTarget">碰撞对象</param>
    public void EnemyCrashObject(CharacterStatus enemySt, Transform crashTarget)
    {
        // enemySt is the enemy whose trigger fired; a dead enemy ignores every hit.
        if (enemySt.IsDie) return;
        //根据碰撞对象不同，分别处理逻辑
        switch (crashTarget.tag)
        {
            case "Player":
            case "Enemy":
            case "PlayerBody"://玩家的碰撞体
            case "EnemyBody":
                // Skill invincibility blocks every car or trail hit.
                if (enemySt.IsInSkillGod) return;
                if (crashTarget.CompareTag("Player") || crashTarget.CompareTag("PlayerBody"))
                {
                    // Vibrates when the player's car or trail is involved, if vibration is
                    // enabled.
                    if (Singleton<GlobaldataManager>.Instance.isVibrate)
                        MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Failure);
                }
                bool speedDown = false;//速度下降
                bool IsDouble = false;//暴击
                CharacterStatus chStatus = null;
                // Body tags mean a direct hit on another car, which becomes the attacker; other
                // car tags are trail points whose Owner is the attacker, and those also respect
                // road invincibility and slow this enemy.
                if (crashTarget.CompareTag("PlayerBody") || crashTarget.CompareTag("EnemyBody"))
                {
                    if (enemySt.ChBuff.IsInBodyGod) return;
                    chStatus = crashTarget.GetComponent<CharacterStatus>();
                    // A wreck no longer hits, as for the player.
                    if (chStatus.IsDie) return;
                }
                else
                {
                    if (enemySt.ChBuff.IsInBodyGod || enemySt.ChBuff.IsInRoadGod) return;
                    chStatus = crashTarget.GetComponent<PathPoint>().Owner.GetComponent<CharacterStatus>();
                    enemySt.SpeedDownEffect();
                    speedDown = true;
                }
                // Whether this enemy is outside the visible area; it decides damage effects and
                // whether the death sequence plays.
                bool IsOut = MonoSingleton_OnlyGM<Global>.instance.IsOutSideWithWorldPosition(enemySt.transform.position);

                if (crashTarget.CompareTag("Player") && chStatus.InReBirth) return;//玩家重生时不杀敌

                int targetAttack = 0;
                // Random.Range(0, 11f) gives a float from 0 to 11, so Crit 2 crits about 2/11 of
                // the time; the double-crit buff always crits.
                if (Random.Range(0, 11f) <= chStatus.Crit || chStatus.ChBuff.IsInDoubleCrit)
                {
                    targetAttack = chStatus.Attack * 2;
                    IsDouble = true;
                }
                else
                    targetAttack = chStatus.Attack;
                // Trail hits deal 35%: Attack 20 critting to 40 deals (int)14.0 = 14.
                if (speedDown)
                    targetAttack = (int)(0.35f * targetAttack);
                // A true result means this hit killed the enemy; effects show only when it is
                // inside the visible area.
                if (enemySt.Damage(targetAttack, IsDouble, !IsOut))
                {
                    // Attacker gains kill counts, and the wreck drops parts toward it.
                    chStatus.CheckKilling(1);
                    ++chStatus.KillNum;
                    ++chStatus.SaveKillNum;
                    enemySt.CreateParts(chStatus.transform);
                    // Only a player kill updates the kill feed and results; the kill text is
                    // KillNum * 10, so 3 kills show "30%".
                    if (chStatus.CompareTag("PlayerBody"))
                    {
                        MonoSingleton_OnlyGM<UIManager>.instance.ShowKill(chStatus.PlayerName, enemySt.PlayerName, MonoSingleton_OnlyGM<Global>.instance.FirstBlood,chStatus.KillingNum,chStatus.SaveKillNum);
                        MonoSingleton_OnlyGM<Global>.instance.ResultKillInfos.AddRange(ResultKillInfoCreator.GetInfos(MonoSingleton_OnlyGM<Global>.instance.FirstBlood, chStatus.KillingNum, chStatus.SaveKillNum));
                        MonoSingleton_OnlyGM<UIManager>.instance.SetKillText(chStatus.KillNum * 10 + "%");
                    }
                    ToTalLeft--;
                    MonoSingleton_OnlyGM<Global>.instance.SetCarNum();
                    enemySt.StopFSM();
                    enemySt.CleanMySelf();
                    enemySt.ShowMyUIPoint(false);
                    // Inside the area the death sequence plays; outside, the car is just marked
                    // dead and pooled at once.
                    if (IsOut == false)
                    {
                        enemySt.Die();
                    }
                    else
                    {
                        enemySt.IsDie = true;//直接改状态
                        CollectEnemy(enemySt.gameObject);
                    }

                    // Explosion sound plays 0.1 s later.
                    Util.MonoSingleton<Scheduler>.Instance.RunOnce(() =>
                    {
                        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.CarBoom);
                    }, 0.1f);
                }
                else
                {
                    // Survivor gets brief invincibility; the argument is false for trail hits.
                    enemySt.GetComponent<CharacterBuff>().EnterWudi(!speedDown);
                    if (!IsOut)
                    {
                        enemySt.ShowDamageEffect();
                    }
                }
                break;
            // Touching the border destroys the enemy at once whatever its health; the effect shows
            // only inside the visible area.
            case "Border":
                if (MonoSingleton_OnlyGM<Global>.instance.IsOutSideWithWorldPosition(enemySt.transform.position) == false)
                {
                    EffectManager.instance.CreateDieEffect(enemySt.transform.position, enemySt.transform.rotation);
                }
                ToTalLeft--;
                enemySt.IsDie = true;
                MonoSingleton_OnlyGM<Global>.instance.SetCarNum();
                enemySt.CleanMySelf();
                enemySt.StopFSM();
                enemySt.ResetStatus();
                enemySt.ShowMyUIPoint(false);
                CollectEnemy(enemySt.gameObject);

                Util.MonoSingleton<Scheduler>.Instance.RunOnce(() =>
                {
                    SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.CarBoom, 0.6f);
                }, 0.1f);
                break;
            // Food grows the enemy by the item's GivenLength, then the item returns to the pool.
            case "Item"://碰撞食物
                //创建碰撞出的粒子特效
                MonoSingleton_OnlyGM<EffectManager>.instance.CreateCrashEffect(crashTarget.position, transform.rotation);
                enemySt.CollectLength(crashTarget.GetComponent<Item>().GivenLength);
                MonoSingleton_OnlyGM<ItemManager>.instance.CollectItem(crashTarget.gameObject, true);
                break;
            // Parts always restore HP, add attack or more HP depending on GiveAttack, and grow the
            // enemy by 2.
            case "Part"://碰撞零件
                enemySt.GetPartHp();
                if (crashTarget.GetComponent<Item>().GiveAttack)
                {
                    enemySt.GetPartAttack(true);
                }
                else
                {
                    enemySt.GetPartHp();
                }
                enemySt.CollectLength(2);
                MonoSingleton_OnlyGM<ItemManager>.instance.CollectPart(crashTarget.gameObject);
                break;
            // Buff takes effect on this enemy, then returns to the pool.
            case "Buff"://碰撞到了Buff
                enemySt.GetComponent<CharacterBuff>().EffectBuff(crashTarget.GetComponent<Buff>());
                MonoSingleton_OnlyGM<ItemManager>.instance.CollectBuff(crashTarget.gameObject);
                break;
        }
    }
}
