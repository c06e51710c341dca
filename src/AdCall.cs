/*
 * Passes the player's level, coin count, star count and a "level_" label to
 * JuLiangUN.SendInitInfo.
 */
using UnityEngine;

public class AdCall : MonoBehaviour
{
    public void SendInitInfo(string args)
    {
        JuLiangUN.Instance.SendInitInfo(GlobaldataManager.Instance.level, GlobaldataManager.Instance.coinNum, GlobaldataManager.Instance.starNum, "level_" + GlobaldataManager.Instance.level);
    }
}
