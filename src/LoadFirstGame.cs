/*
 * Prepares the tutorial scene. It marks the game as the first one, gives the player a random
 * facing and reads the scene prefab list from streaming assets. It then loads the star config and
 * the enemy data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class LoadFirstGame : MonoSingleton_OnlyGM<LoadFirstGame> {
    private string sceneConfigFile = "SceneConfig.txt";
    public List<List<string>> ScenePrefabNames;
    private IEnumerator Start() {
        MonoSingleton_OnlyGM<Global>.instance.IsFirstGame = true;
        GameObject.Find("Player").transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
        // Waits for the prefab list to finish before the steps that follow run.
        yield return StartCoroutine(LoadScenePrefabList(sceneConfigFile));
        StarConfig.LoadConfig();

        MonoSingleton_OnlyGM<EnemyManager>.instance.LoadData();
        MonoSingleton_OnlyGM<EnemyManager>.instance.Init();
    }


    private void SetRandomPlayerPos() {
        float minDis = 30;
        float bottomDis = 45;
        // x falls between 30 and Width − 30, and z between 35 and Height − 45; the camera then
        // snaps to follow.
        GameObject.Find("Player").transform.position = new Vector3(UnityEngine.Random.Range(minDis, GameTerrainConfig.Width - minDis), 0,
            UnityEngine.Random.Range(bottomDis - 10, GameTerrainConfig.Height - bottomDis));
        Camera.main.GetComponent<CameraFollow>().SetFollowPosition();
    }


    private IEnumerator LoadScenePrefabList(string sceneConfigFile) {
        string path = Application.streamingAssetsPath + "/" + sceneConfigFile;
        if (Application.platform != RuntimePlatform.Android) {
            path = "file://" + path;
        }
        UnityWebRequest www = UnityWebRequest.Get(path);

        yield return www.SendWebRequest();
        // The raw bytes are decoded as UTF-8, then ConfigLoader builds the nested lists.
        ScenePrefabNames = ConfigLoader.BuildList(Encoding.UTF8.GetString(www.downloadHandler.data));
        www.Dispose();
    }

    public void StartGame() {
        // Once IsStart is set, repeat calls do nothing.
        if (MonoSingleton_OnlyGM<Global>.instance.IsStart) {
            return;
        }
        MonoSingleton_OnlyGM<Global>.instance.StartTime = Time.timeSinceLevelLoad;
        MonoSingleton_OnlyGM<Global>.instance.IsStart = true;
        MonoSingleton_OnlyGM<UIManager>.instance.CloseGuidTips();
    }

    private void Update() {
        // Forces a garbage collection every 30th frame, twice a second at 60 fps.
        if (Time.frameCount % 30 == 0) {
            GC.Collect();
        }
    }
}
