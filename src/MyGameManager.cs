/*
 * Sets up the lobby at launch. Awake fits the canvas to the screen shape, starts two network
 * config loads and initializes GlobaldataManager. Start builds the showcased car, plays background
 * music if enabled, checks for a scene unlock and sends an open-game report. Other lobby code
 * reaches the panel managers through the references this class holds on Instance. The showcased
 * car is taken from pMgr's pools and returned to them, and pMgr's carPrefabList and carPoolList
 * are indexed together.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MyGameManager:MonoSingleton_OnlyGM<MyGameManager>
{
    public MatchPageManager mpMgr;
    public MainManager mainMgr;
    public DailyLoginManager dlMgr;
    public GarageManager gMgr;
    public LevelManager lMgr;
    public SettingManager sMgr;
    public TipsPageManager tpMgr;
    public PlatformManager pMgr;

    public Transform playerRoot;
    public NoNetTips noNetTips;
    public string userName;

    private Vector3 _playerPos = new Vector3(-0.03f,-0.5f,84.32293f);
    private Vector3 _playerAngel = new Vector3(28.6f,-137.16f,12f);
    private Vector3 _playerScale = new Vector3(3f,3f,3f);

    [SerializeField] private CanvasScaler _canvScale;

    void Awake()
    {
        //适配 18:9
        if (Screen.width / (float) Screen.height > 0.5625f)
        {
            // Screens wider than 9:16 (a ratio above 0.5625) match height, and narrower ones match
            // width. For example, 1080x2340 gives 0.46 and matches width, while 1536x2048 gives
            // 0.75 and matches height.
            _canvScale.matchWidthOrHeight = 1f;
        }
        else
        {
            _canvScale.matchWidthOrHeight = 0f;
        }
        
        StartCoroutine(Singleton<GetAIConfig>.Instance.InitNetConfig());
        StartCoroutine(Singleton<GetAILevelConfig>.Instance.InitNetConfig());
        //初始化 globaldataManager
        Singleton<GlobaldataManager>.Instance.Init();
    }

    void Start()
    {
        // Activating pMgr once lets its Awake and OnEnable run before ChangePlayerCar reads its
        // lists; it is then left inactive.
        pMgr.gameObject.SetActive(true);
        pMgr.gameObject.SetActive(false);

        ChangePlayerCar(Singleton<GlobaldataManager>.Instance.curCarIndex,Singleton<GlobaldataManager>.Instance.curSkinIndex);

        if (Singleton<GlobaldataManager>.Instance.isPlayBGM)
        {
            SoundManager.Instance.PlayBGSound(SoundManager.BGSound.bgm1, true);
        }

        //大厅展示
        CheckUnlockNewScene();
        
        //广场焕新，带入常规行为数据包
        ALislsUN.Instance.SendLogInGameInfo("opengame", Singleton<GlobaldataManager>.Instance.firstLoginDay , Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),Singleton<GlobaldataManager>.Instance.level.ToString(),Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(),Singleton<GlobaldataManager>.Instance.coinNum,Singleton<GlobaldataManager>.Instance.starNum.ToString());
    }

    /// <summary>
    /// 获取指定车辆
    /// </summary>
    /// <param name="cIndex"></param>
    /// <param name="sIndex"></param>
    /// <returns></returns>
    public Car GetCar(int cIndex,int sIndex)
    {
        for (int i = 0; i < pMgr.carPrefabList.Count; i++)
        {
            // A car matches only when both carIndex and skinIndex match. It is spawned from the
            // pool at the same position, so the two lists must stay aligned. With no match, this
            // logs and returns null, and ChangePlayerCar uses the result right away, so it needs a
            // valid pair.
            if (pMgr.carPrefabList[i].carIndex == cIndex && pMgr.carPrefabList[i].skinIndex == sIndex)
            {
                return pMgr.carPoolList[i].Spawn();
            }
            
        }
        Debug.Log("Can't Find This Car!Please Check the Parameter");
        return null;
    }

    /// <summary>
    /// 换车
    /// </summary>
    /// <param name="cIndex"></param>
    /// <param name="sIndex"></param>
    public void ChangePlayerCar(int cIndex,int sIndex)
    {
        if (mainMgr.player != null)
        {
            for (int i = 0; i < pMgr.carPrefabList.Count; i++)
            {
                if (pMgr.carPrefabList[i].carIndex == mainMgr.player.carIndex && pMgr.carPrefabList[i].skinIndex == mainMgr.player.skinIndex)
                {
                    // The current car goes back to the pool whose prefab matches its indices.
                    pMgr.carPoolList[i].Despawn(mainMgr.player);
                }
            } 
        }

        mainMgr.player = GetCar(cIndex,sIndex);
        
        Transform[] tempTs = mainMgr.player.GetComponentsInChildren<Transform>();
        foreach (var ts in tempTs)
        {
            // Moves every child to layer 0, the Default layer.
            ts.gameObject.layer = 0;
        }

        mainMgr.player.anim.speed = 1;
        mainMgr.player.transform.SetParent(playerRoot);
        mainMgr.player.transform.localPosition = _playerPos;
        mainMgr.player.transform.localEulerAngles = new Vector3(0, -90f, 0);
        mainMgr.player.transform.localScale = _playerScale;
        mainMgr.player.PlayAnimation(0);
        // Turns the car from -90 to -450 degrees, one full turn every 30 seconds. Each loop
        // restarts at -90, which is the same angle, so the spin looks continuous.
        mainMgr.player.transform.DOLocalRotate(new Vector3(  0 ,  -450f,0),30,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
    }

    /// <summary>
    /// 检查新场景是否解锁
    /// </summary>
    public void CheckUnlockNewScene()
    {
        if (Singleton<GlobaldataManager>.Instance.maxSceneLevel>=4)
        {
            return;
        }
        // Only the next level is checked, so one call unlocks at most one level. For example, with
        // maxSceneLevel at 1 the cost for level 2 is read, and 35 stars against a cost of 30
        // raises maxSceneLevel to 2. A negative cost stops the check.
        int unlockStarNum = Singleton<GetGameSceneCfg>.Instance.GetUnlockStarNum(Singleton<GlobaldataManager>.Instance.maxSceneLevel + 1);
        if (unlockStarNum < 0)
        {
            return;
        }
        if (Singleton<GlobaldataManager>.Instance.starNum>=unlockStarNum)
        {
            Singleton<GlobaldataManager>.Instance.maxSceneLevel++;
            mainMgr.ShowPlayer(false);
            tpMgr.ShowUnlockNewScene();
        }
    }

    public void ShowNoNetTips()
    {
        noNetTips.ShowNoNetTips();
    }

    private void OnApplicationFocus(bool focus)
    {
        
    }
}
