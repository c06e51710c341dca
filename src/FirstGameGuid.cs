/*
 * Runs a first-play tutorial as a step counter that advances one stage at a time, moved on by
 * Update, LateUpdate and outside callers. Each frame, Update moves the Point marker onto the
 * nearest pickup for the current step and re-aims the GuiTips arrow from the player toward it.
 * LateUpdate checks whether the current step is finished. Finishing a step reports progress
 * through ALislsUN and JuLiangUN, and spawns what the next stage needs through ItemManager or
 * EnemyManager. It then calls nextStep, which also picks the FirstGameUI tip to show. Step goes
 * from 0 to 6: reach a point, grow by eating, eat a buff, beat one enemy, read a panel, beat two
 * enemies, done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstGameGuid : MonoSingleton_OnlyGM<FirstGameGuid>
{
    /// <summary>
    /// Compared against 2 in CheckMove2Second; this class only ever resets it to 0.
    /// </summary>
    private float MoveTime;
    public Transform Point;
    public Transform Player;
    public Transform GuiTips; //指向箭头
    private GuidRoad TipsScript;
    /// <summary>
    /// Tutorial stage index, also used as the FirstGameUI tip index; being public, its serialized
    /// value decides the starting stage.
    /// </summary>
    public int Step;
    /// <summary>
    /// Snapshot of the player's MaxLength taken when step 0 ends; step 1 ends once MaxLength is 4
    /// above it.
    /// </summary>
    public float CurLength;
    private CharacterStatus _PlayerStatus;
    private Camera MainCamera;
    /// <summary>
    /// Counts every CheckEatBuff call, including calls made outside step 2.
    /// </summary>
    public int EatBuffNum;
    /// <summary>
    /// Set by GuideToPointObj when the player body enters the point's trigger; read only during
    /// step 0.
    /// </summary>
    public bool isArraid;
    /// <summary>
    /// Scratch array that holds the latest overlap query result.
    /// </summary>
    public Collider[] colliders;
    void Start()
    {
        MainCamera = Camera.main;
        TipsScript = GuiTips.GetComponent<GuidRoad>();
        _PlayerStatus = Player.GetComponent<CharacterStatus>();
        // FirstGameUI.Awake has already hidden every tip, so this shows the tip for the starting
        // step.
        MonoSingleton_OnlyGM<FirstGameUI>.instance.ShowCurTips(Step);
        ResetGuidTips();
        JuLiangUN.Instance.SendGuide("进入游戏", "bat_Guide_01");
    }

    private void Update()
    {
        // Step 0 has a fixed target, so only the arrow needs re-aiming.
        if (Step == 0)
        {
            ResetGuidTips();
        }
        if (Step == 1)
        {
            // Only colliders on layer 13 (mask 1 << 13 = 8192) within 30 units of the player are
            // returned.
            colliders = Physics.OverlapSphere(Player.position, 30, 1 << 13);
            if (colliders.Length!=0)
            {
                // Linear nearest-target search on squared distances, so no square roots are taken;
                // on a tie the earlier collider wins. With nothing in range, Point stays where it
                // was.
                Transform EatTarget = colliders[0].transform;
                for (int i = 1; i < colliders.Length; i++)
                {
                    if (Vector3.SqrMagnitude(colliders[i].transform.position- Player.position) < Vector3.SqrMagnitude(EatTarget.position - Player.position))
                    {
                        EatTarget = colliders[i].transform;
                    }
                }

                Point.gameObject.transform.position = EatTarget.position;
            }

            // The arrow is re-aimed on every step-1 frame, whether or not Point moved.
            ResetGuidTips();
        }
        if (Step == 2)
        {
            // Wider 40-unit search; the filter then keeps only colliders tagged Buff, and the null
            // check guards the filtered result.
            colliders = Physics.OverlapSphere(Player.position, 40, 1 << 13);
            colliders = CollectionHelper.FindAll(colliders, (Collider i) => { return i.CompareTag("Buff"); });
            if(colliders!=null && colliders.Length != 0)
            {
                Transform EatTarget = colliders[0].transform;
                for (int i = 1; i < colliders.Length; i++)
                {
                    if (Vector3.SqrMagnitude(colliders[i].transform.position - Player.position) < Vector3.SqrMagnitude(EatTarget.position - Player.position))
                    {
                        EatTarget = colliders[i].transform;
                    }
                }

                Point.gameObject.transform.position = EatTarget.position;
            }

           ResetGuidTips();
        }
    }

    private void LateUpdate()
    {
        // These checks run after every Update of the frame. Steps 2 and 4 have no check here: step
        // 2 ends from CheckEatBuff, and step 4 ends from the panel callback.
        if (Step == 0)
        {
            CheckArraidPoint();
        }

        if (Step == 1)
        {
            CheckEatResource();
        }
        if (Step == 3)
        {
            CheckFirstKillCar();
        }
        if (Step == 5)
        {
            CheckEndKillEnemey();
        }
    }

    private void CheckArraidPoint() {
        Vector3 TargetPosion = Point.position;
        TargetPosion.y = 0;
        if (isArraid) {
            // Both markers are hidden, but ShowPoint brings back only the arrow after 0.5 s.
            // Point's object stays inactive, yet step 1 still moves its transform and aims at it.
            Point.gameObject.SetActive(false);
            GuiTips.gameObject.SetActive(false);
            this.Invoke("ShowPoint", 0.5f);
            // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds. Level is
            // passed twice. Every stage repeats this report with its own label.
            ALislsUN.Instance.SendGuideInfo("2", Singleton<GlobaldataManager>.Instance.firstLoginDay, (DateTime.Now.ToUniversalTime().Ticks / 10000000L).ToString(), Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),
                Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
            // ScenePrefabNames must already be filled by LoadFirstGame; its first list is passed
            // together with 0.
            MonoSingleton_OnlyGM<ItemManager>.instance.LoadPrefabs(MonoSingleton_OnlyGM<LoadFirstGame>.instance.ScenePrefabNames[0], 0);
            MonoSingleton_OnlyGM<ItemManager>.instance.InitItem();
            // Baseline for step 1's growth check.
            CurLength = _PlayerStatus.MaxLength;
            nextStep();
            JuLiangUN.Instance.SendGuide("移动", "bat_Guide_02");
        }
    }

    private void ShowPoint()
    {
        GuiTips.gameObject.SetActive(true);
    }

    private void CheckEatResource()
    {
        // Example: with CurLength 10, step 1 ends once MaxLength reaches 14. The Step test repeats
        // the caller's, so a direct call at any other step does nothing.
        if (_PlayerStatus.MaxLength - CurLength >= 4 && Step == 1)
        {
            // Drops any arrow re-show still pending from step 0 before scheduling a new one, so
            // only one is ever pending.
            CancelInvoke("ShowPoint");
            GuiTips.gameObject.SetActive(false);
            this.Invoke("ShowPoint", 0.5f);
            ALislsUN.Instance.SendGuideInfo("3", Singleton<GlobaldataManager>.Instance.firstLoginDay, (DateTime.Now.ToUniversalTime().Ticks / 10000000L).ToString(), Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),
                Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
            // Buffs spawn around the player's current position, where step 2's search looks for
            // them.
            MonoSingleton_OnlyGM<ItemManager>.instance.InitBuff(Player.position);
            nextStep();
            JuLiangUN.Instance.SendGuide("碾碎", "bat_Guide_03");
        }
    }

    public void CheckEatBuff()
    {
        // Only the call that brings the count to exactly 1 while at step 2 advances; every later
        // call only counts.
        EatBuffNum++;
        if (EatBuffNum == 1 && Step == 2)
        {
            CancelInvoke("ShowPoint");
            Point.gameObject.SetActive(false);
            GuiTips.gameObject.SetActive(false);
            ALislsUN.Instance.SendGuideInfo("4", Singleton<GlobaldataManager>.Instance.firstLoginDay, (DateTime.Now.ToUniversalTime().Ticks / 10000000L).ToString(), Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),
                Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
            // Enemy data loads here, then one enemy spawns with a remaining count of 1, which step
            // 3 waits to see reach 0.
            MonoSingleton_OnlyGM<EnemyManager>.instance.LoadData();
            MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft = 1;
            MonoSingleton_OnlyGM<EnemyManager>.instance.CreateNearEnemy();
            nextStep();
            JuLiangUN.Instance.SendGuide("吃道具", "bat_Guide_04");
        }
    }
    public void CheckMove2Second()
    {
        // Follows the same panel flow as CheckFirstKillCar, stepping once before the panel opens
        // and once when it closes.
        if (MoveTime >= 2)
        {
            MoveTime = 0;
            // Moving to a step that LateUpdate does not check pauses all checks while the panel is
            // open.
            nextStep(false);
            Player.GetComponent<CharacterFirstInput>().CanMove = false;
            // Movement stays frozen until the close callback runs; the callback receives the panel
            // object so it can hide it.
            MonoSingleton_OnlyGM<FirstGameUI>.instance.ShowGuidTips("毒圈每30S缩小一次，远离毒区以避免受伤", (obj) =>
            {
                obj.SetActive(false);
                nextStep();
                // The step-5 tip hides after 5 s, unless CheckEndKillEnemey cancels this first.
                this.Invoke("CloseTips", 5);
                Player.GetComponent<CharacterFirstInput>().CanMove = true;
                // Two enemies spawn with a remaining count of 2; step 5 ends when that count
                // reaches 0.
                MonoSingleton_OnlyGM<DuQuanManager>.instance.SuoDu(1);
                MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft = 2;
                MonoSingleton_OnlyGM<EnemyManager>.instance.CreateEnemy();
                MonoSingleton_OnlyGM<EnemyManager>.instance.CreateEnemy();
            });
            

        }
    }

    public void CloseTips()
    {
        // -1 matches no tip index, so every tip is hidden.
        MonoSingleton_OnlyGM<FirstGameUI>.instance.ShowCurTips(-1);
    }
    public void CheckFirstKillCar()
    {
        if (MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft == 0)
        {
            // Moves to step 4, which LateUpdate does not check, so this block runs once even
            // though ToTalLeft stays 0 until the callback sets it to 2.
            nextStep(false);
            ALislsUN.Instance.SendGuideInfo("5", Singleton<GlobaldataManager>.Instance.firstLoginDay, (DateTime.Now.ToUniversalTime().Ticks / 10000000L).ToString(), Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),
                Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
            JuLiangUN.Instance.SendGuide("击败AI", "bat_Guide_05");
            Player.GetComponent<CharacterFirstInput>().CanMove = false;
            MonoSingleton_OnlyGM<FirstGameUI>.instance.ShowGuidTips("毒圈每30S缩小一次，远离毒区以避免受伤", (obj) =>
        {
                obj.SetActive(false);
                nextStep();
                this.Invoke("CloseTips", 5);
                Player.GetComponent<CharacterFirstInput>().CanMove = true;
                MonoSingleton_OnlyGM<DuQuanManager>.instance.SuoDu(1);
                MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft = 2;
                MonoSingleton_OnlyGM<EnemyManager>.instance.CreateEnemy();
                MonoSingleton_OnlyGM<EnemyManager>.instance.CreateEnemy();
            });
            
        }
    }

    public void CheckEndKillEnemey()
    {
        if (MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft == 0)
        {
            // Drops a pending CloseTips, since the end screen follows.
            CancelInvoke("CloseTips");
            Singleton<GlobaldataManager>.Instance.isNewPlayer = false;
            // Increments straight to 6: the shown tip is left unchanged and no check runs at step
            // 6, so this block runs once.
            Step++;
            JuLiangUN.Instance.SendGuide("击败两个AI", "bat_Guide_06");
            MonoSingleton_OnlyGM<Global>.instance.ShowEnd(true, 0.3f, -1);
            ALislsUN.Instance.SendGuideInfo("6", Singleton<GlobaldataManager>.Instance.firstLoginDay, (DateTime.Now.ToUniversalTime().Ticks / 10000000L).ToString(), Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),
                Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
        }
    }


    public void EatPartEnd()
    {
        // The report and the end button come 5 s later, from the coroutine.
        StartCoroutine(ShowStudyEnd());
    }

    public IEnumerator ShowStudyEnd()
    {
        yield return new WaitForSeconds(5);
        ALislsUN.Instance.SendGuideInfo("8", Singleton<GlobaldataManager>.Instance.firstLoginDay, (DateTime.Now.ToUniversalTime().Ticks / 10000000L).ToString(), Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),
            Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
        MonoSingleton_OnlyGM<FirstGameUI>.instance.ShowEndButton(true);
        // Tip 6 is shown directly, whatever Step is.
        MonoSingleton_OnlyGM<FirstGameUI>.instance.ShowCurTips(6);
    }


    /// <summary>
    /// Passing false hides every tip instead of showing the new step's tip.
    /// </summary>
    void nextStep(bool Show = true)
    {
        Step++;
        if (Show)
        {
            MonoSingleton_OnlyGM<FirstGameUI>.instance.ShowCurTips(Step);
        }
        else
        {
            MonoSingleton_OnlyGM<FirstGameUI>.instance.ShowCurTips(-1);
        }
    }

    public void ShowToPoint(Vector3 position)
    {
        // Screen pixels are scaled per axis by Global's factors; for example, screen x 540 with
        // ScreenScalex 2 gives 1080. The result becomes the guide image's local position.
        Vector3 target = MainCamera.WorldToScreenPoint(position);
        target.x *= MonoSingleton_OnlyGM<Global>.instance.ScreenScalex;
        target.y *= MonoSingleton_OnlyGM<Global>.instance.ScreenScaley;

        MonoSingleton_OnlyGM<FirstGameUI>.instance.GetTargetGuidPoint().transform.localPosition = target;
    }


    public void ResetGuidTips()
    {
        // Flattened onto the ground plane, so the height difference affects neither the arrow's
        // tilt nor its length.
        Vector3 End2Pos = Point.position - Player.position;
        End2Pos.y = 0;
        // The arrow sits 0.5 units short of Point, on the player's side.
        GuiTips.position = (-End2Pos.normalized)*0.5f + Point.position;
        GuiTips.rotation = Quaternion.LookRotation(End2Pos, Vector3.up);
        // The arrow's length is a quarter of the ground distance: points 20 units apart give a
        // length of 5.
        TipsScript.SetLength(End2Pos.magnitude / 4f);
    }
}
