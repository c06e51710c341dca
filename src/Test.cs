/*
 * Button hooks for testing. Success and Fail open the end screen through Global.ShowEnd with fixed
 * arguments. YiJianMan calls GetParts with 200 for every key in ParsHandBook, on both the data
 * manager and ChangePartUI, passing true where UnLock is 0. It then refreshes the red-point
 * markers once, after the loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public void Success()
    {
        MonoSingleton_OnlyGM<Global>.instance.ShowEnd(true, 0, -1);
    }

    public void Fail()
    {
        MonoSingleton_OnlyGM<Global>.instance.ShowEnd(false, 0, 10);
    }

    public void YiJianMan()
    {
        foreach (var key in Singleton<GlobaldataManager>.Instance.ParsHandBook.Keys)
        {
            if (Singleton<GlobaldataManager>.Instance.ParsHandBook[key].UnLock == 0)
            {
                Singleton<GlobaldataManager>.Instance.GetParts(key, 200, true, 1);
                MonoSingleton_OnlyGM<ChangePartUI>.instance.GetParts(key, true);
            }
            else
            {
                Singleton<GlobaldataManager>.Instance.GetParts(key, 200, false, 1);
                MonoSingleton_OnlyGM<ChangePartUI>.instance.GetParts(key, false);
            }
        }

        Singleton<GlobaldataManager>.Instance.ReflashRedPointHandBook();
        MonoSingleton_OnlyGM<ChangePartUI>.instance.ReflashRePoint();
    }
}
