/*
 * Forwards game telemetry events to an Android plugin object from one component that lasts across
 * scenes. Unity calls Init once at startup. Init creates a DontDestroyOnLoad GameObject, stores
 * its component in the static Instance, and fetches the plugin's static Instance into JavaAD. Each
 * Send method then passes its string arguments, in the order given, to a Java method named by the
 * string in its call. SendAdLogInfo also records its ad type and location in AdvertManager, and it
 * does so on every platform.
 */
using UnityEngine;

public class ALislsUN : MonoBehaviour
{
    public static ALislsUN Instance;
    private AndroidJavaObject JavaAD = null;

    /// <summary>
    /// Unity runs this once per app start with no scene object needed, so any scene can reach the
    /// component through Instance.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        GameObject obj = new GameObject("ALislsUN");
        Instance = obj.AddComponent<ALislsUN>();
        // Keeps the object alive across scene loads, and with it Instance and the cached JavaAD.
        DontDestroyOnLoad(obj);
        Instance.InitJuLiangAD();
    }

    public void InitJuLiangAD()
    {
        // Off Android JavaAD stays null, and the ?. calls below make every send a no-op.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass alislsAD = new AndroidJavaClass("com.fenvano.fenvanosdk.ALislsAD");

            // JavaAD is the only state the Send methods read, and it is fetched once here from the
            // plugin class's static Instance field.
            JavaAD = alislsAD.GetStatic<AndroidJavaObject>("Instance");
       }

    }

    public void SendLogInGameInfo(string userdatatype , string regtime, string basetime, string fightcount, string depotlv, string maxcarid, string thiscarid, string cion, string star)
    {
        JavaAD?.Call("SendLogInGameInfo", userdatatype, regtime, basetime, fightcount, depotlv, maxcarid, thiscarid, cion, star);
    }

    public void SendDepotInfo(string depotstate, string regtime, string basetime, string fightcount, string depotlv, string maxcarid, string thiscarid, string cion, string star)
    {
        JavaAD?.Call("SendDepotInfo", depotstate, regtime, basetime, fightcount, depotlv, maxcarid, thiscarid, cion, star);
    }

    //新手引导
    public void SendGuideInfo(string step, string regtime, string basetime, string fightcount, string depotlv, string maxcarid, string thiscarid, string cion, string star)
    {
        JavaAD?.Call("SendGuideInfo", step, regtime, basetime, fightcount, depotlv, maxcarid, thiscarid, cion, star);
    }


    public void SendAdLogInfo(string adplatform, string adtype, string adlocaltion, string adstate, string regtime, string basetime, string fightcount,
                   string depotlv, string maxcarid, string thiscarid, string cion, string star)
    {
        // This runs before the null-conditional send, so AdvertManager gets the ad type and
        // location even when JavaAD is null.
        MonoSingleton_OnlyGM<AdvertManager>.Instance.SetALiData(adtype, adlocaltion);

        JavaAD?.Call("SendAdLogInfo", adplatform, adtype, adlocaltion, adstate, regtime, basetime, fightcount, depotlv, maxcarid, thiscarid, cion, star);
    }


    public void SendFightInfo(string fighttype, string fightstate, string rank, string kill, string cstar, string regtime, string basetime, string fightcount,
                   string depotlv, string maxcarid, string thiscarid, string cion, string star)
    {
        JavaAD?.Call("SendFightInfo", fighttype, fightstate, rank, kill, cstar, regtime, basetime, fightcount, depotlv, maxcarid, thiscarid, cion, star);
    }


    public void SendAdExLogInfo(string adplatform, string adtype, string adlocaltion, string adstate, string regtime, string basetime, string fightcount,
                string depotlv, string maxcarid, string thiscarid, string cion, string star)
    {
        // Unlike SendAdLogInfo, this leaves AdvertManager untouched and only forwards the twelve
        // arguments under the Java method name shown.
        JavaAD?.Call("SendAdLogInfo", adplatform, adtype, adlocaltion, adstate, regtime, basetime, fightcount, depotlv, maxcarid, thiscarid, cion, star);
    }
}
