/*
 * Offers a revive with no countdown. On Start it builds the player's equipped body, weapon and
 * wheel under CarModelRoot. It then moves every transform there onto layer 5, Unity's built-in UI
 * layer, so the model renders with the interface. Each time the panel is enabled it shows the
 * character's MaxLength followed by the meter suffix and logs an ad exposure. Reviving requires
 * the network check and a reward ad, and only a successful ad revives. CloseBtnClick hides the
 * panel and asks Global for the end screen with -1.
 */
using UnityEngine;
using UnityEngine.UI;


public class ReBirthUINoLimit : MonoBehaviour
{
    //角色
    public CharacterStatus CharacterStatus;
    public Transform CarModelRoot;
    public Text LengthText;

    private void Start()
    {
        CarModelRoot.GetComponent<CharacterCarBuilder>().BuildCar(Singleton<GlobaldataManager>.Instance.PlayerBodyConfig.PartID, Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig.PartID, Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.PartID, 1);
        // GetComponentsInChildren includes CarModelRoot itself, so the root moves to the UI layer
        // too.
        foreach (Transform i in CarModelRoot.GetComponentsInChildren<Transform>())
        {
            i.gameObject.layer = 5;
        }
    }

    private void OnEnable()
    {
        // This runs on every enable, so the length is refreshed each time the panel reopens.
        LengthText.text = this.CharacterStatus.MaxLength + "米";
        ALislsUN.Instance.SendAdLogInfo("chuanshanjia", "video", "revive", "exposure", Singleton<GlobaldataManager>.Instance.firstLoginDay, Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
    }

    public void RebuidBtnClick()
    {
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        if (!MonoSingleton_OnlyGM<AdvertUI>.instance.CheckNet())
        {
            return;
        }

        // Unlike the timed panel, no countdown exists here, so nothing has to be stopped before
        // the ad.
        JuLiangUN.Instance.SendAdShow("jilishipin", "zhandoufuhuo");
        ALislsUN.Instance.SendAdLogInfo("chuanshanjia", "video", "revive", "click", Singleton<GlobaldataManager>.Instance.firstLoginDay, Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
        MonoSingleton_OnlyGM<AdvertManager>.instance.CreateRewardAd(delegate (bool b, int i, string s)
        {
            //观看广告成功复活
            MonoSingleton_OnlyGM<Global>.instance.UseReBirth = true;
            this.gameObject.SetActive(false);
            CharacterStatus.BeginRebirth(3);

        }, delegate(bool isClose)
        {
        }, true);
    }

    public void CloseBtnClick()
    {
        this.gameObject.SetActive(false);
        MonoSingleton_OnlyGM<Global>.instance.ShowEnd(false, 0.1f, -1);
    }


}
