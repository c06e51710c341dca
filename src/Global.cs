/*
 * Holds the round's shared state and advances it on each physics step: elapsed time, the countdown
 * shown in the UI, the SuoDu calls, the standings and the move to the result screen. Start builds
 * four rank rows, the canvas-to-screen scale and four inset screen edges. It also subscribes to
 * enemy creation and collection, so AllCarSt is rebuilt as the player plus every enemy. SetRanks
 * sorts that list by Sword before CreateRankInfos reads Player.Rank, so that order must hold.
 * ShowEnd and ShowResult both return once IsEnd is set, so a round ends once. Update places the
 * markers of off-screen enemies on the screen edge that faces them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Global : MonoSingleton_OnlyGM<Global>{
    public bool IsFirstGame {
        get => _IsFirstGame;
        set => _IsFirstGame = value;
    }

    public bool IsStart {
        get => _isStart;
        set => _isStart = value;
    }

    public bool IsEnd { set; get; }

    /// <summary>
    /// Starts empty; Start adds four rows, which caps the leaderboard that CreateRankInfos fills at
    /// four entries.
    /// </summary>
    public List<RankInfo> RankInfoLists = new List<RankInfo>();

    private bool _isStart;
    public float StartTime;
    /// <summary>
    /// Round length in seconds, compared against Time.timeSinceLevelLoad; with 180 the result
    /// screen opens once 179 s have passed.
    /// </summary>
    public int MaxTime = 180;
    /// <summary>
    /// Pixel inset of the four edge lines built in Start, so edge markers sit 30 pixels inside the
    /// screen border.
    /// </summary>
    private float innerMargin=30;

    /// <summary>
    /// Each entry is a two-point segment in screen pixels, added in the order left, bottom, top,
    /// right; CheckAllDir tries them in that order and keeps the first hit.
    /// </summary>
    public List<Vector3[]> ScreenLineArray = new List<Vector3[]>();
    public float ScreenScalex=1;
    public float ScreenScaley=1;

    public CharacterStatus Player;
    /// <summary>
    /// Rebuilt by SetAllCar with the player first, then reordered in place by OrderRank, so indices
    /// change every time ranks are refreshed.
    /// </summary>
    public List<CharacterStatus> AllCarSt;
    public RectTransform CanvasTrans;

    private bool _IsFirstGame;

    /// <summary>
    /// When false, FixedUpdate, CheckGameEnd, ShowEnd and ShowResult all do nothing, which halts
    /// timing and end-of-round handling.
    /// </summary>
    public bool NeedCheckGameEnd = true;

    public float UseTime;
    public int DieTime;
    public GAMEMODE GameModel = GAMEMODE.NoLimit;

    public Camera MainCamera;

    private void Start() {
        for (int i = 0; i < 4; i++) {
            RankInfoLists.Add(new RankInfo(0, 0, string.Empty, false, false));
        }

        MainCamera = Camera.main;
        // Converts screen pixels to canvas units: a 1080-wide canvas on a 2160-pixel screen gives
        // 0.5, so a point at x 2000 maps to 1000.
        ScreenScalex = CanvasTrans.rect.width / Screen.width;
        ScreenScaley = CanvasTrans.rect.height / Screen.height;


        Vector3[] LeftFullScreen = new Vector3[2] {
            new Vector3(innerMargin, innerMargin, 0), new Vector3(innerMargin, Screen.height-innerMargin, 0),
        };
        ScreenLineArray.Add(LeftFullScreen);
        Vector3[] BottomFullScreen = new Vector3[2] {
            new Vector3(innerMargin, innerMargin, 0), new Vector3(Screen.width-innerMargin, innerMargin, 0),
        };
        ScreenLineArray.Add(BottomFullScreen); 
        Vector3[] TopFullScreen = new Vector3[2] {
            new Vector3(innerMargin, Screen.height-innerMargin, 0), new Vector3(Screen.width-innerMargin, Screen.height-innerMargin, 0),
        };
        ScreenLineArray.Add(TopFullScreen); 
        Vector3[] RightFullScreen = new Vector3[2] {
            new Vector3(Screen.width-innerMargin, innerMargin, 0), new Vector3(Screen.width-innerMargin, Screen.height-innerMargin, 0),
        };
        ScreenLineArray.Add(RightFullScreen); 
        

        // Both handlers rebuild AllCarSt, keeping the ranking list in step with
        // EnemyManager.AllEnemy whenever an enemy is created or collected.
        EnemyManager.instance.CreateEvent += this.EnemyCreate;
        EnemyManager.instance.CollectEvent += this.EnemyCollect;
    }

    /// <summary>
    /// 销毁重建此方法
    /// </summary>
    public void EnemyCreate() {
        SetAllCar();
    }

    /// <summary>
    /// 回收此方法 
    /// </summary>
    public void EnemyCollect() {
        SetAllCar();
    }

    /// <summary>
    /// Returns a fixed name string for each listed GameModel, read from the singleton instance; any
    /// other mode returns an empty string.
    /// </summary>
    public string GetModeName() {
        string TargetName = string.Empty;
        switch (Global.instance.GameModel) {
            case GAMEMODE.Normal:
                TargetName = "chiji";
                break;
            case GAMEMODE.NoLimit:
                TargetName = "wujin";
                break;
            case GAMEMODE.NoTimeLimit:
                TargetName = "xinwujin";
                break;
        }

        return TargetName;
    }

    public void SetAllCar() {
        // Clearing first keeps duplicates from building up; Player sits at index 0 until OrderRank
        // runs.
        AllCarSt.Clear();
        AllCarSt.Add(Player);
        List<CharacterStatus> enemies = EnemyManager.instance.AllEnemy;
        for (int i = 0; i < enemies.Count; i++) {
            AllCarSt.Add(enemies[i]);
        }
    }

    //暂停
    public void StopGame(bool isStop) {
        // A time scale of 0 also stops FixedUpdate and scaled WaitForSeconds, so the countdown and
        // any delayed end freeze while paused.
        Time.timeScale = isStop ? 0 : 1;
    }

    public void FixedUpdate() {
        if (IsEnd) return;
        if (!NeedCheckGameEnd) return;
        if (_IsFirstGame) return;
        // Timing comes from Time.timeSinceLevelLoad, so reloading the scene restarts the clock;
        // StartTime is not read here.
        UseTime = Time.timeSinceLevelLoad;

        // Before 120 s, any second whose whole part modulo 30 is 24 shows the warning instead: at
        // 54.5 s, 54 % 30 is 24, so tips show. Every other step passes the 30-second block number,
        // so 95 s gives 3.
        if (Time.timeSinceLevelLoad < 120 && (int) Time.timeSinceLevelLoad % 30 == 24) {
            UIManager.instance.ShowSuoQuanTips();
        }
        else {
            DuQuanManager.instance.SuoDu((int) (Time.timeSinceLevelLoad / 30f));
        }

        // Remaining seconds go to the UI as a float, along with a flag that is true while the
        // player is alive.
        UIManager.instance.ShowLeftTime(MaxTime - Time.timeSinceLevelLoad, !Player.IsDie);
        
        // With MaxTime 180 the round ends at 179 s; before that, ranks and leaderboard rows are
        // refreshed on every physics step.
        if (Time.timeSinceLevelLoad >= MaxTime - 1) {
            ShowResult(true);
        }
        else {
            SetRanks(true);
        }
    }

    public void SetCarNum() {
        // The alive count adds one for a living player, and the total adds one for the player to
        // MaxEnemy: four enemies left of nine with the player alive shows 5 of 10.
        UIManager.instance.SetEnemyNums(EnemyManager.instance.ToTalLeft + (Player.IsDie ? 0 : 1),
            EnemyManager.instance.MaxEnemy + 1);
    }

    /// <summary>
    /// 刷新玩家与Ai排名
    /// </summary>
    public void SetRanks(bool createGameRankd=false) {
        // Ranks follow list position after sorting, so the highest Sword gets rank 1; ties keep
        // whatever order the swaps left.
        OrderRank(AllCarSt);
        for (int i = 0; i < AllCarSt.Count; i++) {
            AllCarSt[i].Rank = i + 1;
        }

        if (createGameRankd) {
            CreateRankInfos(AllCarSt);
            UIManager.instance.SetRankInfos(RankInfoLists);
        }
    }
    /// <summary>
    /// 构建排行榜UI信息
    /// </summary>
    public void CreateRankInfos(List<CharacterStatus> array) {
        // All rows are hidden first, so rows not refilled in this call stay hidden, such as the
        // fourth row when the player is already in the top three.
        for (int i = 0; i < RankInfoLists.Count; i++) {
            RankInfoLists[i].isShow = false;
        }
        bool playerShow = false;
        int count = 0;
        for (int i = 0; i < RankInfoLists.Count; i++) {
            if (i>=array.Count) {
                break;
            }
            CharacterStatus st = array[i];
            
            // Fills rows with the top three entries; if the player was among them the loop stops,
            // otherwise the fourth row shows the player with their own rank. With the player
            // ranked 7th, rows hold ranks 1, 2, 3 and 7. With fewer cars than rows, the loop stops
            // at the end of the list.
            if (count>2 & playerShow) {
                break;
            }
            if (count == 3 && playerShow==false) {
                RankInfoLists[i].SetInfo(Player.Rank, Player.Sword, Player.PlayerName, true, true);
                break;
            }
            else {
                if (st == Player) {
                    playerShow = true;
                }
                RankInfoLists[i].SetInfo(st.Rank, st.Sword, st.PlayerName, st == Player?true : false, true);
                count += 1;
            }
        }
    }
    /// <summary>
    /// 按玩家Ai分值排序
    /// </summary>
    private void OrderRank(List<CharacterStatus> array) {
        // Exchange sort into descending Sword order: slot i is swapped with any later entry that
        // beats it, which mutates the caller's list in place.
        for (int i = 0; i < array.Count - 1; i++) {
            for (int j = i + 1; j < array.Count; j++) {
                if (array[i].Sword < array[j].Sword) {
                    CharacterStatus temp = array[i];
                    array[i] = array[j];
                    array[j] = temp;
                }
            }
        }
    }

    public void CheckGameEnd() {
        // Only Normal mode ends by elimination; once no enemies remain, the end plays after a
        // slowed 0.7 s delay.
        if (GameModel != GAMEMODE.Normal) return;
        if (IsFirstGame) return;
        if (!IsStart) return;
        if (!NeedCheckGameEnd) return;
        if (EnemyManager.instance.ToTalLeft <= 0) {
            ShowEnd(true, 0.7f);
        }
    }

    public void Update() {
        CheckAllDir();
    }

    public void CheckAllDir() {
        // Player and enemies are projected to screen pixels; an off-screen enemy's marker goes
        // where the segment from enemy to player crosses an edge line.
        Vector3 playerPoint = MainCamera.WorldToScreenPoint(Player.transform.position);
        for (int i = 0; i < EnemyManager.instance.AllEnemy.Count; i++) {
            CharacterStatus enemy = EnemyManager.instance.AllEnemy[i];
            if (enemy.IsDie) {
                continue;
            }
            
            Vector3 enemyUIPoint = MainCamera.WorldToScreenPoint(enemy.transform.position);
            if (IsOutSideWithUIPosition(enemyUIPoint)) {
                for (int j = 0; j < ScreenLineArray.Count; j++) {
                    Vector3 UIinterSection =
                        MathTool.GetIntersection(ScreenLineArray[j][0], ScreenLineArray[j][1], enemyUIPoint, playerPoint);
                    // Scaling converts pixels to canvas units and leaves a zero result at zero, so
                    // the check below is unaffected.
                    UIinterSection.x *= ScreenScalex;
                    UIinterSection.y *= ScreenScaley;
                    // A zero vector from GetIntersection is treated as no crossing with that edge
                    // and the next edge is tried; if no edge matches, the marker keeps its
                    // previous state.
                    if (UIinterSection != Vector3.zero) {
                        enemy.ShowMyUIPoint(true);
                        enemy.SetMyPointInUISpace(UIinterSection);
                        break;
                    }
                }
            }
            else {
                enemy.ShowMyUIPoint(false);
            }
        }
    }

    public bool IsOutSideWithUIPosition(Vector3 UIpoint) {
        // Bounds are inclusive, so a point exactly at 0 or Screen.width counts as on screen; z is
        // ignored, so depth plays no part.
        return UIpoint.x < 0 || UIpoint.x > Screen.width || UIpoint.y < 0 || UIpoint.y > Screen.height;
    }

    public bool IsOutSideWithWorldPosition(Vector3 WorldPosition) {
        return IsOutSideWithUIPosition(MainCamera.WorldToScreenPoint(WorldPosition));
    }
    

    #region ShowResult

    public void ShowEnd(bool win = true, float time = 0, int lefEnemyNum = -1) {
        if (IsEnd) return;
        if (!NeedCheckGameEnd) return;
        // With no delay the result shows at once and win is not passed on; ShowResult recomputes
        // win from the player's rank in any case.
        if (time == 0) {
            ShowResult(true, lefEnemyNum);
        }
        else {
            // WaitForSeconds counts scaled time, so at a scale of 0.3 a 0.7 s delay lasts about
            // 2.3 real seconds.
            Time.timeScale = 0.3f;
            MainCamera.GetComponent<CameraFollow>().IsEnd = true;
            StartCoroutine(ShowEndDelay(win, time, lefEnemyNum));
        }
    }

    public IEnumerator ShowEndDelay(bool win = true, float time = 0, int lefEnemyNum = -1) {
        
        yield return new WaitForSeconds(time);
        // Restores normal speed before the results, undoing the slow-down set in ShowEnd.
        Time.timeScale = 1;
        ShowResult(win, lefEnemyNum);
    }

    public void ShowResult(bool win = true, int lefEnemyNum = -1) {
        if (IsEnd) return;
        if (!NeedCheckGameEnd) return;
        UIManager.instance.ShowReBirthNoLimit(false);
        UIManager.instance.ShowReBirth(false);
        Player.StopAllCoroutines();
        // Set early so any later call to ShowEnd or ShowResult returns at the top.
        IsEnd = true;
        SetAllCar();
        // Ranks are recomputed without touching the leaderboard rows; a given lefEnemyNum then
        // overrides the player's rank, so 3 enemies left gives rank 4.
        SetRanks(false);
        if (lefEnemyNum != -1) {
            Player.Rank = lefEnemyNum + 1;
        }

        EnemyManager.instance.StopManager();
        EnemyManager.instance.CleanEnemy();
        Player.GetComponent<CharacterInputController>().enabled = false;


        // The win argument is replaced here: only rank 1 counts as a win.
        win = Player.Rank == 1;
        UIManager.instance.GameInfo.gameObject.SetActive(false);
        UIManager.instance.ShowResult(win, Player.MaxLength, Player.Rank, Player.KillNum,
            StarConfig.GetStar(EnemyManager.instance.MaxEnemy + 1, Player.Rank));
    }

    #endregion

    #region ReBirth

    public bool UseReBirth;
    public int ReBirthTime = 0;

    #endregion

    #region Suodu

    private float SuoDuTime = 0;

    #endregion

    #region ScreenResultInfo

    public bool FirstBlood = true;
    public List<ResultKillInfo> ResultKillInfos = new List<ResultKillInfo>();
 

    #endregion
}

public static class ItemConfig {
    /// <summary>
    /// Two mirror maps between scene names and indices 0 to 9; a new scene must be added to both,
    /// because ItemManager looks names up by index through ItemDicNum.
    /// </summary>
    public static Dictionary<string, int> ItemDic;
    public static Dictionary<int, string> ItemDicNum;
    static ItemConfig() {
        ItemDic = new Dictionary<string, int>();
        ItemDic.Add("XiaoXingGongdi", 0);
        ItemDic.Add("CaiNiaoShenlin", 1);
        ItemDic.Add("QingQingChaoYuan", 2);
        ItemDic.Add("ChaiQianXianChang", 3);
        ItemDic.Add("BingLengXueDi", 4);
        ItemDic.Add("GaoSuGongLu", 5);
        ItemDic.Add("HuangYeGeBi", 6);
        ItemDic.Add("WuRenJieDao", 7);
        ItemDic.Add("XinNongCun", 8);
        ItemDic.Add("DuShi", 9);

        ItemDicNum = new Dictionary<int,string>();
        ItemDicNum.Add(0, "XiaoXingGongdi");
        ItemDicNum.Add(1, "CaiNiaoShenlin");
        ItemDicNum.Add(2, "QingQingChaoYuan");
        ItemDicNum.Add(3, "ChaiQianXianChang");
        ItemDicNum.Add(4, "BingLengXueDi");
        ItemDicNum.Add(5, "GaoSuGongLu");
        ItemDicNum.Add(6, "HuangYeGeBi");
        ItemDicNum.Add(7, "WuRenJieDao");
        ItemDicNum.Add(8, "XinNongCun");
        ItemDicNum.Add(9, "DuShi");
    }

}
