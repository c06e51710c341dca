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
        // and a web request rather than File IO.
        filepath = "jar:file://" + UnityEngine.Application.dataPath + "!/assets/" + "DiggerDB.db";
        UnityWebRequest www = UnityWebRequest.Get(filepath);
        yield return www.SendWebRequest();
        File.WriteAllBytes(appDBPath, www.downloadHandler.data);

    }
}
