/*
 * Sends game progress, ad, coin and guide events to an Android plugin object through one component
 * that lasts across scenes. Init runs at startup, builds a DontDestroyOnLoad GameObject and stores
 * the component in Instance. On Android only, it fetches the plugin's static Instance into JavaAD.
 * Each Send method then forwards its int and string arguments unchanged, in declared order, to the
 * Java method of the same name. Elsewhere JavaAD stays null and the calls do nothing. The
 * two-argument SendAdShow and SendAdClick have empty bodies and send nothing.
 */
using UnityEngine;

public class JuLiangUN : MonoBehaviour
{
    public static JuLiangUN Instance;
    private AndroidJavaObject JavaAD = null;

    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        GameObject obj = new GameObject("JuLiangUN");
        Instance = obj.AddComponent<JuLiangUN>();
        DontDestroyOnLoad(obj);
        Instance.InitJuLiangAD();
    }

    public void InitJuLiangAD()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass juLiangAD = new AndroidJavaClass("com.fenvano.fenvanosdk.JuLiangAD");
            // JavaAD is fetched once here and reused by every later call.
            JavaAD = juLiangAD.GetStatic<AndroidJavaObject>("Instance");
        }

    }

    public void SendGetInfo()
    {
        JavaAD?.CallStatic("TestFun");
    }

    public void SendInitInfo(int lev, string total_coins, int total_stars, string level)
    {
        JavaAD?.Call("SendInitInfo", lev, total_coins, total_stars, level);
    }

    public void SendLevelUp(string reward_coins, int lev, int aflev, string get_type)
    {
        JavaAD?.Call("SendLevelUp", reward_coins, lev, aflev, get_type);
    }

    public void SendAdShow(string ad_type, string ad_position)
    {
        
    }

    public void SendAdShow(string ad_type, string ad_position_type, string ad_position)
    {
        // Records the ad data in AdvertManager before the send; this runs even when JavaAD
        // is null.
        MonoSingleton_OnlyGM<AdvertManager>.instance.SetData(ad_type, ad_position_type, ad_position);

        JavaAD?.Call("SendAdShow", ad_type, ad_position_type, ad_position);
    }

    public void SendAdClick(string ad_type, string ad_position)
    {
    }

    public void SendAdShowSucess(string ad_type, string ad_position_type, string ad_position)
    {
        JavaAD?.Call("SendAdShowSucess", ad_type, ad_position_type, ad_position);
    }

    public void SendAdEnd(string ad_type, string ad_position_type, string ad_position, string result)
    {
        JavaAD?.Call("SendAdEnd", ad_type, ad_position_type, ad_position, result);
    }

    public void SendStartPlay(string ectype_name, string map_id, string mode = "")
    {
        // mode defaults to an empty string, so the Java side always receives three arguments.
        JavaAD?.Call("SendStartPlay", ectype_name, map_id, mode);
    }

    public void SendEndPlay(string ectype_name, string map_id, string result, int duration, int rank, int kill, int reward_star, int Length, int deathtime, string reward_coins, int revive_time = 0 , string mode= "")
    {
        // revive_time and mode default to 0 and an empty string, so all twelve values are always
        // sent.
        JavaAD?.Call("SendEndPlay", ectype_name, map_id, result, duration, rank, kill, reward_star, Length, deathtime, reward_coins , revive_time , mode);
    }

    public void SendGetCoins(string coin_type, string method, string coin_num)
    {
        JavaAD?.Call("SendGetCoins", coin_type, method, coin_num);
    }

    public void SendCostCoins(string coin_type, string method, string coin_num)
    {
        JavaAD?.Call("SendCostCoins", coin_type, method, coin_num);
    }
    public void SendGuide(string name, string id)
    {
        JavaAD?.Call("SendGuide", name, id);
    }
}
