/*
 * Scene-wide UI singleton for a match. It spawns per-unit widgets (name labels, HP sliders, attack
 * info, follow roots) with Instantiate. Short-lived tips, countdowns and buff timers come from
 * GameObjectPool and are parented under TipsRoot or this transform. Each countdown track keeps its
 * last shown second and its current pooled object, so repeated calls within a second do nothing
 * and a replaced number goes back to the pool. Game-mode setup hides HUD nodes, kill, rank, time
 * and guide updates are forwarded to GameInfoManager, and the end of a match activates Result.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoSingleton_OnlyGM<UIManager>
{
    public GameObject NameLabel;
    public Transform  NameRoot;

    public GameObject  HurtTips;
    public GameObject  CritHurtTips;
    public GameObject  HpUpTips;
    public GameObject  TipsLabel;
    public Transform   TipsRoot;
    public GameObject  Result;
    public GameInfoManager GameInfo;

    public GameObject EnemyTarPoint;
    public Material   EnemyTarPointMat;
    public Transform  TarPointRoot;

    public GameObject GodBuffTips;
    public GameObject LenghtBuffTips;
    public GameObject MagnetBuffTips;
    public GameObject DoubleCritTips;
    public GameObject OneKillTips;
    public GameObject HpTips;
    public GameObject AttackTips;

    public GameObject ShowCutDownTime;

    /// <summary>
    /// Countdown objects now on screen, one per countdown track; each is collected back into the
    /// pool when the next number replaces it.
    /// </summary>
    GameObject NowCutDown   = null;
    GameObject ExNowCutDown = null;

    /// <summary>
    /// Last second shown on each track; both start at 0, so a first call with 0 is skipped.
    /// </summary>
    int NowShowTime;
    int ExNowShowTime;

    public GameObject BeginCutDownPrefab;
    public GameObject BuffCutDownPrefab;

    Camera MainCamera;

    #region 非全局UI元素

    //炎飚模式节点
    [Header("炎飚模式需要关闭的节点")]
    public Transform TimeNode;        //存活剩余时间
    public Transform CarLeftNode;     //演电剩余数量
    public Transform BackBtnNode;     //返回按钮
    public GameObject RebirthNode;
    public GameObject ReBirthNoLimitNode;
    public GameObject QuitNode;       //退出确认界面
    public GameObject MaxRank;        //排名

    #endregion

    //技能
    public SkillUI SkillUI;
    public void SetSkillUI(SkillData[] Skilldata)
    {
        if (SkillUI != null)
            SkillUI.SetSkills(Skilldata);
    }

    //公告
    public Text KillText;
    public void SetKillText(string text)
    {
        if (KillText != null)
        {
            // Plays the KillAttackAdd clip on the text's Animation component; the null check lets
            // scenes without a kill text skip the call.
            KillText.GetComponent<Animation>().Play("KillAttackAdd");
            KillText.text = text;
        }
    }

    //游戏中的提示
    public GameObject GameTips;
    public void CreateGameTips()
    {
        var go = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateObject(GameTips.name, GameTips, Vector3.one, Quaternion.identity);
        go.transform.parent                      = this.transform;
        go.transform.localScale                  = Vector3.one;
        // Placed two fifths of the scaled screen height below the centre: a ScreenScaley of 1 on a
        // 1000-pixel-high screen gives y = -400.
        go.transform.localPosition = new Vector3(0, -(MonoSingleton_OnlyGM<Global>.instance.ScreenScaley * Screen.height) / 5 *2, 0);
    }

    //创建跟随血条
    public Transform UIFollowRoot;
    public Transform UIFollowPrefab;
    public Transform HpSliderPrefab;
    public Transform AttackPrefab;
    public GameObject BuffCutDownRootPrefab;
    public Transform CreateFollowRoot(Transform followTarget)
    {
        // The new root sits under UIFollowRoot and tracks followTarget through its UIFollow
        // component, whereas buff countdown roots are parented to the target itself.
        Transform root = Instantiate(UIFollowPrefab, UIFollowRoot);
        root.GetComponent<UIFollow>().FollowTarget = followTarget;
        return root;
    }

    //创建buff倒计时
    public Transform CreateBuffCutDownRoot(Transform followTarget)
    {
        return Instantiate(BuffCutDownRootPrefab, followTarget).transform;
    }

    void Awake()
    {
        // Camera.main is cached once here for the world-to-screen conversion in CreateEnemyPoint.
        MainCamera = Camera.main;
    }

    public GameObject CreateBuffCutDown(Transform root)
    {
        // The prefab's name is passed as the pool name, and the object is parented to the given
        // root.
        return MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(BuffCutDownPrefab.name,
            BuffCutDownPrefab, Vector3.zero, Quaternion.identity, root);
    }

    #region 按钮点击事件

    public void BackClick()
    {
        QuitNode.SetActive(true);
    }

    public void ShowReBirth(bool show)
    {
        RebirthNode.SetActive(show);
    }
    
    public void ShowReBirthNoLimit(bool show)
    {
        ReBirthNoLimitNode.SetActive(show);
    }
    
    #endregion

    #region create game UI

    public GameObject CreateNameLabel(string name, Transform root)
    {
        GameObject Label = Instantiate(NameLabel, root);
        Label.GetComponent<Text>().text = name;
        return Label;
    }

    public HpSlider CreateHpSlider(int hp, Transform root)
    {
        HpSlider slider = Instantiate(HpSliderPrefab, root).GetComponent<HpSlider>();
        slider.InitHp(hp);
        return slider;
    }

    public AttackInfo CreateAttackInfo(int attack, Transform root)
    {
        AttackInfo info = Instantiate(AttackPrefab, root).GetComponent<AttackInfo>();
        info.SetInfo(attack);
        return info;
    }

    #endregion

    #region UI show

    public void ShowTimeCutDown(int time)
    {
        if (time == NowShowTime)
            return;

        NowShowTime = time;

        // Only an active previous object is collected; one that is already inactive is left alone.
        if (NowCutDown != null && NowCutDown.activeSelf)
        {
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(NowCutDown);
        }

        // Second 10 shows the starting-countdown prefab at y 200 with its scale reset; every other
        // second reuses the text prefab at y 300 with the number and a seconds suffix.
        if (time == 10)
        {
            NowCutDown = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(BeginCutDownPrefab.name,
                BeginCutDownPrefab,
                Vector3.zero, Quaternion.identity, this.transform);
            NowCutDown.transform.localScale = Vector3.one;
            NowCutDown.transform.localPosition = new Vector3(0, 200, 0);
        }
        else
        {
            NowCutDown = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(ShowCutDownTime.name,
                ShowCutDownTime,
                Vector3.zero, Quaternion.identity, this.transform);
            NowCutDown.transform.localPosition = new Vector3(0, 300, 0);
            NowCutDown.GetComponent<Text>().text = string.Format("{0}秒", time);
        }
    }

    public void ShowTimeExCutDown(int time)
    {
        if (time == ExNowShowTime)
            return;
        ExNowShowTime = time;

        if (ExNowCutDown != null && ExNowCutDown.activeSelf)
        {
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(ExNowCutDown);
        }

        // Passes ExTime as the pool name instead of the prefab's name, although the prefab is the
        // same one the main countdown uses.
        ExNowCutDown = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject("ExTime", ShowCutDownTime,
            Vector3.zero, Quaternion.identity, this.transform);
        ExNowCutDown.transform.localPosition = new Vector3(0, 200, 0);
        ExNowCutDown.GetComponent<Text>().text = string.Format("{0}秒", time);
    }

    public GameObject CreateBuffTips(BuffType buffType, Vector3 UIpoint)
    {
        GameObject BuffTips;
        switch (buffType)
        {
            case BuffType.LengthUp:
                BuffTips = LenghtBuffTips;
                break;
            case BuffType.God:
                BuffTips = GodBuffTips;
                break;
            case BuffType.Magnet:
                BuffTips = MagnetBuffTips;
                break;
            case BuffType.OneKill:
                BuffTips = OneKillTips;
                break;
            case BuffType.HP:
                BuffTips = HpTips;
                break;
            case BuffType.DoubleCrit:
                BuffTips = DoubleCritTips;
                break;
            case BuffType.Attack:
                BuffTips = AttackTips;
                break;
            default:
                // Any other buff type gets a new empty GameObject named BuffTips as its template,
                // created on each such call.
                BuffTips = new GameObject("BuffTips");
                break;
        }

        // The tip comes from the pool under TipsRoot and is placed at UIpoint in TipsRoot's local
        // space.
        GameObject go = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(BuffTips.name,
            BuffTips,
            Vector3.zero,
            Quaternion.identity, TipsRoot);


        go.transform.localPosition = UIpoint;
        return go;
    }

    public GameObject CreateHurtTipsLabel(string tips, Vector3 UIPoint, bool crit = false)
    {
        GameObject go;
        // Critical hits use a separate prefab; both kinds write the text into the first Text found
        // on the object or its children.
        if (crit)
        {
            go = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(CritHurtTips.name, CritHurtTips,
                Vector3.zero,
                Quaternion.identity, TipsRoot);
        }
        else
        {
            go = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(HurtTips.name, HurtTips,
                Vector3.zero,
                Quaternion.identity, TipsRoot);
        }
        
        go.transform.localPosition = UIPoint;
        go.GetComponentInChildren<Text>().text = tips;
        return go;
    }

    public GameObject CreateHpUpTipsLabel(string tips, Vector3 UIPoint)
    {
        GameObject go = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(HpUpTips.name, HpUpTips,
            Vector3.zero,
            Quaternion.identity, TipsRoot);
        go.transform.localPosition = UIPoint;
        go.GetComponentInChildren<Text>().text = tips;
        return go;
    }

    public GameObject CreateTipsLabel(string tips, Vector3 UIPoint)
    {
        GameObject go = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreateUIObject(TipsLabel.name, TipsLabel,
            Vector3.zero,
            Quaternion.identity, TipsRoot);
        go.transform.localPosition = UIPoint;
        go.GetComponentInChildren<Text>().text = tips;
        return go;
    }

    public GameObject CreateEnemyPoint(Vector3 worldPoint, Color color)
    {
        // The world point is turned into screen pixels and used directly as the spawn position
        // under TarPointRoot. Each marker gets its own copy of EnemyTarPointMat, so setting its
        // colour leaves the shared material and other markers unchanged.
        GameObject go = Instantiate(EnemyTarPoint, MainCamera.WorldToScreenPoint(worldPoint), Quaternion.identity, TarPointRoot);
        Material  mat = Instantiate(EnemyTarPointMat);
        mat.color = color;
        go.GetComponent<Image>().material = mat;
        return go;
    }

    /// <summary>
    /// 关闭引导文字
    /// </summary>
    public void CloseGuidTips()
    {
        GameInfo.CloseTips();
    }

    public void ShowSuoQuanTips()
    {
        GameInfo.ShowSuoQuanTips();
    }

    public void ShowKill(string killer, string bekill, bool first, int ckill, int tkill)
    {
        // FirstBlood on Global is cleared on every kill, before the kill tip is shown.
        Global.instance.FirstBlood = false;
        GameInfo.ShowKillTips(killer, bekill, first, ckill, tkill);
    }

    // 更新排名神情咯
    public void SetRankInfos(System.Collections.Generic.List<RankInfo> ranklist)
    {
        GameInfo.SetRankItem(ranklist);
    }

    public void SetEnemyNums(int left, int max)
    {
        GameInfo.SetRestCarNum(left, max);
    }

    public void SetGameMode(GAMEMODE gameMode)
    {
        // Normal hides only the back button, and NoLimit also hides the remaining-car count. Any
        // other mode hides the time, car count and back button, then shows the back button again
        // 90 seconds later. Invoke finds ShowBackBtn by its name, so renaming that method stops it
        // being called.
        if (gameMode == GAMEMODE.Normal)
        {
            BackBtnNode.gameObject.SetActive(false);
        }
        else if (gameMode == GAMEMODE.NoLimit)
        {
            CarLeftNode.gameObject.SetActive(false);
            BackBtnNode.gameObject.SetActive(false);
        }
        else
        {
            TimeNode.gameObject.SetActive(false);
            CarLeftNode.gameObject.SetActive(false);
            BackBtnNode.gameObject.SetActive(false);
            Invoke("ShowBackBtn", 30*3f);
        }

        // The rank display stays visible only in NoTimeLimit mode.
        if (gameMode != GAMEMODE.NoTimeLimit)
        {
            MaxRank.SetActive(false);
        }
    }

    public void ShowBackBtn()
    {
        BackBtnNode.gameObject.SetActive(true);
    }

    public void ShowLeftTime(float time, bool showEffect)
    {
        // The float is cast to int before dividing, so 125.7 gives min 2 and sec 5, shown as
        // 02:05. The countdown effect runs only within the last 10 seconds of the final minute,
        // and only when showEffect is set.
        int min = (int) time / 60;
        int sec = (int) time % 60;
        //10秒倒计时
        if ((min == 0 && sec <= 10) && showEffect)
            ShowTimeCutDown(sec);
        //释义字符串
        using (zstring.Block())
        {
            // zstring.Block frees the temporary strings built inside it when the using ends, and
            // Intern keeps a copy of the result that outlives the block.
            GameInfo.SetTime(
                (zstring.Format("{0}:{1}", min.ToString().PadLeft(2, '0'), sec.ToString().PadLeft(2, '0')).Intern()));
        }
    }

    public void ShowResult(bool win, int finalLen, int rank, int killNum, int getStartNum)
    {
        // Result is activated first; then the end sound plays and SettlementManager shows the win
        // or lose view with the same four numbers.
        Result.SetActive(true);
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.GameEnd);
        if (win)
            Result.GetComponent<SettlementManager>().ShowWin(finalLen, rank, killNum, getStartNum);
        else
            Result.GetComponent<SettlementManager>().ShowLose(finalLen, rank, killNum, getStartNum);
    }

    #endregion
}
