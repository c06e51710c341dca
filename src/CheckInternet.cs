/*
 * Reports whether Unity sees any network route; only NotReachable counts as offline, so Wi-Fi or
 * carrier data both give true.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CheckInternet
{
    /// <summary>
    /// 判断网络是否连通
    /// </summary>
    /// <returns></returns>
    public static bool isConnetInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        return true;
    }
}
