using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Boot scene. Prepares the database and game data, then runs a fixed 2-second bar before loading
/// the first scene.
/// </summary>
public class LoadingPage : MonoBehaviour
{
    public string appDBPath;
    public Text progressText;
    public Text dotText;
    public Image fillBar;
    private int _loadTime;

    private IEnumerator Start()
    {
       GameTerrainConfig.SetTerrainSize(Singleton<GlobaldataManager>.Instance.isNewPlayer);
        // Everything below reads the database, so the copy must finish first.
        yield return StartCoroutine(CreateDataBase());

        // Without the database nothing below can run; opening it would leave an empty file that
        // stops the next start from copying it again.
        if (!System.IO.File.Exists(appDBPath))
            yield break;

        //初始化部件信息
        Singleton<GlobaldataManager>.Instance.ParsInfos = Singleton<OperatDB>.Instance.LoadPartInfos();
        Singleton<GlobaldataManager>.Instance.ParsHandBook = Singleton<OperatDB>.Instance.LoadPartHandBook();
        Singleton<GlobaldataManager>.Instance.ReflashRedPointHandBook();


        //重新载入车辆信息
       
        Singleton<CarComponentManager>.Instance.Init();
        
        Singleton<OperatDB>.Instance.LoadPlayerEquipment();
        Singleton<GlobaldataManager>.Instance.isOpenGame = true;
        
        //进入游戏
        dotText.DOText("...", 1f).SetLoops(-1);
        fillBar.fillAmount = 0;
        // _loadTime is set here but nothing in this class reads it.
        _loadTime =  Random.Range(1, 5);
        fillBar.DOFillAmount(1, 2).OnComplete(() =>
        {
            // Clears scheduled callbacks before the scene changes so none fire into destroyed
            // objects.
            Scheduler.Instance.UnscheduleAll();
            
            if (Singleton<GlobaldataManager>.Instance.isNewPlayer)
            {
                SceneManager.LoadScene("GameFirst");
            }
            else
            {
                SceneManager.LoadScene("NewMain");
            }
        });
        // The percentage text is driven by its own tween, kept in step only by sharing the
        // 2-second duration with the bar.
        DOTween.To(() => 0, value => { progressText.text = value.ToString() + "%"; }, 100, 2);
    }


    IEnumerator CreateDataBase()
    {
        appDBPath = Application.persistentDataPath + "/DiggerDB.db";
        Singleton<OperatDB>.Instance.AppDBPath = "URI=file:" + appDBPath;
        // The bundled database is copied only on first run, so later changes to the shipped file
        // never replace an existing copy.
        if (!System.IO.File.Exists(appDBPath))
        {
            yield return StartCoroutine(CopyDB());
        }
        yield return null;
    }

    IEnumerator CopyDB()
    {
        string filePath = string.Empty;
            
        // Android path inside the APK. File.ReadAllBytes cannot read it, so it is fetched with
        // UnityWebRequest. Elsewhere StreamingAssets is a plain folder.
        filePath = "jar:file://" + Application.dataPath + "!/assets/DiggerDB.db";
        if (Application.platform != RuntimePlatform.Android)
            filePath = "file://" + Application.streamingAssetsPath + "/DiggerDB.db";

     UnityWebRequest www = UnityWebRequest.Get(filePath);
     
     yield return www.SendWebRequest();

        // Only a successful copy is written, so a failed one is tried again on the next start.
        if (www.isNetworkError || www.isHttpError)
            Debug.LogError("DiggerDB.db could not be copied from " + filePath);
        else
            System.IO.File.WriteAllBytes(appDBPath,www.downloadHandler.data);
        www.Dispose();
    }
}
