/*
 * Sets up a Normal-mode match when the scene starts. It configures the AI and the UI, places the
 * player at a random spot, and waits for the scene prefab list. It then loads items, buffs and
 * enemies for the current scene level, passes the counts to the UI and sets the cars and ranks.
 * Enemies are woken three seconds later through WakeUpEnemy. StartGame records the start time
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using System;
using UnityEngine.SceneManagement;

public class LoadGame : MonoSingleton_OnlyGM<LoadGame> {
    private string sceneConfigFile = "SceneConfig.txt";
    /// <summary>
    /// Filled by LoadScenePrefabList and indexed by scene level; it stays null until that coroutine
    /// finishes.
    /// </summary>
    private List<List<string>> ScenePrefabNames = null;
    // Start is called before the first frame update
    IEnumerator Start() {
        MonoSingleton_OnlyGM<Global>.instance.GameModel = GAMEMODE.Normal;
        using (GameFramework.zstring.Block()) {
        }

        Singleton<GetAIConfig>.Instance.Init();
        StartCoroutine(Singleton<GetAIConfig>.Instance.InitNetConfig());

        MonoSingleton_OnlyGM<UIManager>.instance.SetGameMode(MonoSingleton_OnlyGM<Global>.instance.GameModel);

        SetRandomPlayerPos();

        // Waits here because the item loading below indexes ScenePrefabNames.
        yield return StartCoroutine(LoadScenePrefabList(this.sceneConfigFile));
        StarConfig.LoadConfig();
        MonoSingleton_OnlyGM<ItemManager>.instance.LoadPrefabsWithList(ScenePrefabNames[Singleton<GlobaldataManager>.Instance.sceneLevel], Singleton<GlobaldataManager>.Instance.sceneLevel);
        MonoSingleton_OnlyGM<ItemManager>.instance.InitItem();
        MonoSingleton_OnlyGM<ItemManager>.instance.InitBuff();

        MonoSingleton_OnlyGM<EnemyManager>.instance.LoadData();

        MonoSingleton_OnlyGM<EnemyManager>.instance.Init();
        //初始化UI中的人数
        MonoSingleton_OnlyGM<UIManager>.instance.SetEnemyNums(
                                MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft + 1,
                                MonoSingleton_OnlyGM<EnemyManager>.instance.MaxEnemy + 1);


        MonoSingleton_OnlyGM<Global>.instance.SetAllCar();
        MonoSingleton_OnlyGM<Global>.instance.SetRanks(true);

        Invoke("WakeUpEnemy", 3f);
    }

    //随机初始化玩家的位置
    void SetRandomPlayerPos() {
        float minDis = 30;  //禁止在边缘随机出生
        float bottomDis = 45;
        // X is drawn from [30, Width - 30] and Z from [35, Height - 45]; with Width 200, X lands
        // between 30 and 170.
        GameObject.Find("Player").transform.position = new Vector3(UnityEngine.Random.Range(minDis, GameTerrainConfig.Width - minDis), 0, UnityEngine.Random.Range(bottomDis - 10, GameTerrainConfig.Height - bottomDis));
        Camera.main.GetComponent<CameraFollow>().SetFollowPosition();
    }

    IEnumerator LoadScenePrefabList(string sceneConfigFile) {
        string path = Application.streamingAssetsPath + "/" + sceneConfigFile;
        if (Application.platform != RuntimePlatform.Android) {
            path = "file://" + path; // need using 'file://' header
        }
        UnityWebRequest www = UnityWebRequest.Get(path);
        yield return www.SendWebRequest();
        string str = Encoding.UTF8.GetString(www.downloadHandler.data);
        www.Dispose();
        ScenePrefabNames = ConfigLoader.BuildList(str);
    }

    public void WakeUpEnemy() {
        MonoSingleton_OnlyGM<EnemyManager>.instance.StartManager(true, 10);
    }

    public void StartGame() {
        // Repeated calls return early, so StartTime keeps the moment of the first call.
        if (MonoSingleton_OnlyGM<Global>.instance.IsStart) {
            return;
        }
        MonoSingleton_OnlyGM<Global>.instance.StartTime = Time.timeSinceLevelLoad;
        MonoSingleton_OnlyGM<Global>.instance.IsStart = true;
        MonoSingleton_OnlyGM<UIManager>.instance.CloseGuidTips();
    }

    void Update() {
        // Forces a full garbage collection on every 30th frame.
        if (Time.frameCount % 30 == 0)
            GC.Collect();
    }
}
