using UnityEngine;

public class JuLiangUN : MonoBehaviour
{
    public static JuLiangUN Instance;
    private AndroidJavaObject JavaPurchase = null;

    /// <summary>
    /// Created automatically at startup and kept across scene loads; Instance is null before then.
    /// </summary>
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
            // The bridge holds the Java class's static Instance; when this is skipped off Android,
            // the ?. calls below do nothing.
            JavaPurchase = juLiangAD.GetStatic<AndroidJavaObject>("Instance");
        }

    }

    public void SendGetInfo()
    {
        JavaPurchase?.CallStatic("TestFun");
    }

    /// <summary>
    /// The int and string parameters map to Java int and String, so the Java signature must match
    /// this order.
    /// </summary>
    public void SendInitInfo(int lev, string total_coins, int total_stars, string level)
    {
        JavaPurchase?.Call("SendInitInfo", lev, total_coins, total_stars, level);
    }

    public void SendLevelUp(string reward_coins, int lev, int aflev, string get_type)
    {
        JavaPurchase?.Call("SendLevelUp", reward_coins, lev, aflev, get_type);
    }

    public void SendAdShow(string ad_type, string ad_position)
    {
        
    }

    public void SendAdShow(string ad_type, string ad_position_type, string ad_position)
    {
        // Records the ad data in AdvertManager before the send; this runs even when JavaPurchase
        // is null.
        MonoSingleton_OnlyGM<AdvertManager>.instance.SetData(ad_type, ad_position_type, ad_position);

        JavaPurchase?.Call("SendAdShow", ad_type, ad_position_type, ad_position);
    }

    public void SendAdClick(string ad_type, string ad_position)
    {
    }

    public void SendAdShowSucess(string ad_type, string ad_position_type, string ad_position)
    {
        JavaPurchase?.Call("SendAdShowSucess", ad_type, ad_position_type, ad_position);
    }

    public void SendAdEnd(string ad_type, string ad_position_type, string ad_position, string result)
    {
        JavaPurchase?.Call("SendAdEnd", ad_type, ad_position_type, ad_position, result);
    }

    public void SendStartPlay(string ectype_name, string map_id, string mode = "")
    {
        // mode is always passed, so the Java method receives three arguments even when the caller
        // omits it.
        JavaPurchase?.Call("SendStartPlay", ectype_name, map_id, mode);
    }

    public void SendEndPlay(string ectype_name, string map_id, string result, int duration, int rank, int kill, int reward_star, int Length, int deathtime, string reward_coins, int revive_time = 0 , string mode= "")
    {
        // Twelve arguments in this exact order; defaulted ones are still sent, so the Java
        // overload must take all twelve.
        JavaPurchase?.Call("SendEndPlay", ectype_name, map_id, result, duration, rank, kill, reward_star, Length, deathtime, reward_coins , revive_time , mode);
    }

    public void SendGetCoins(string coin_type, string method, string coin_num)
    {
        JavaPurchase?.Call("SendGetCoins", coin_type, method, coin_num);
    }

    public void SendCostCoins(string coin_type, string method, string coin_num)
    {
        JavaPurchase?.Call("SendCostCoins", coin_type, method, coin_num);
    }
    public void SendGuide(string name, string id)
    {
        JavaPurchase?.Call("SendGuide", name, id);
    }
}
