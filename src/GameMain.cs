using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameMain : DevelopEngine.MonoSingleton<GameMain>
{
    public string appDBPath;
    /// <summary>
    /// Each step depends on the one before: the database file must exist before part infos and the
    /// handbook load, and the component manager is initialised before equipment is read.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(CreateDataBase());
        // Without the database nothing below can run; opening it would leave an empty file that
        // stops the next start from copying it again.
        if (!File.Exists(appDBPath))
            yield break;

        Singleton<GlobaldataManager>.Instance.ParsInfos = Singleton<OperatDB>.Instance.LoadPartInfos();

        Singleton<GlobaldataManager>.Instance.ParsHandBook = Singleton<OperatDB>.Instance.LoadPartHandBook();

        Singleton<CarComponentManager>.Instance.Init();

        Singleton<OperatDB>.Instance.LoadPlayerEquipment();
    }

    IEnumerator CreateDataBase()
    {
        appDBPath = UnityEngine.Application.persistentDataPath + "/" + "DiggerDB.db";

        Singleton<OperatDB>.Instance.AppDBPath = "URI=file:" + appDBPath;

        // The copy runs only on first launch; an existing local database is never overwritten, so
        // player progress kept in it survives restarts.
        if (!File.Exists(appDBPath))
        {
            yield return StartCoroutine(CopyDB());
        }
        yield return null;

    }

    IEnumerator CopyDB()
    {
        string filepath = string.Empty;
        // Android packs bundled files inside the APK, so the database is read through a jar URL
        // and a web request rather than File IO. Elsewhere StreamingAssets is a plain folder.
        filepath = "jar:file://" + UnityEngine.Application.dataPath + "!/assets/" + "DiggerDB.db";
        if (UnityEngine.Application.platform != RuntimePlatform.Android)
            filepath = "file://" + UnityEngine.Application.streamingAssetsPath + "/" + "DiggerDB.db";
        UnityWebRequest www = UnityWebRequest.Get(filepath);
        yield return www.SendWebRequest();
        // Only a successful copy is written, so a failed one is tried again on the next start.
        if (www.isNetworkError || www.isHttpError)
            Debug.LogError("DiggerDB.db could not be copied from " + filepath);
        else
            File.WriteAllBytes(appDBPath, www.downloadHandler.data);
        www.Dispose();

    }
}
