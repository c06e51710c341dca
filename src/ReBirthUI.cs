/*
 * Runs a revive offer with a countdown. Enabling the panel starts a coroutine that counts down in
 * the text and logs an ad exposure. If the countdown finishes, TimeEnd hides the panel and asks
 * Global for the end screen, passing the enemies left. Pressing revive, once the network check
 * passes, logs the click, stops the countdown and requests a reward ad. Both ad callbacks mark
 * rebirth as used, hide the panel and start a rebirth with 3. Disabling the panel stops its
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReBirthUI : MonoBehaviour {
    /// <summary>
    /// Sets the countdown length in seconds: 5 shows 5, 4, 3, 2, 1, then expires.
    /// </summary>
    int MaxTime = 5;
    public Text TimeCutDown;
    //角色
    public CharacterStatus CharacterStatus;

    private void OnEnable()
    {
		StartCoroutine(StartCutDown());
        ALislsUN.Instance.SendAdLogInfo("chuanshanjia", "video", "revive", "exposure", Singleton<GlobaldataManager>.Instance.firstLoginDay, Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
    }

    void TimeEnd()
    {
        this.gameObject.SetActive(false);
        StopAllCoroutines();
        // Hiding the panel already runs OnDisable, which stops the countdown coroutine that called
        // this.
        MonoSingleton_OnlyGM<Global>.instance.ShowEnd(false, 0.1f, MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft);
    }

    public void RebuidBtnClick()
    {
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        if (!MonoSingleton_OnlyGM<AdvertUI>.instance.CheckNet())
        {
            // When the network check fails, the countdown keeps running and can still expire.
            return;
        }

        JuLiangUN.Instance.SendAdShow("jilishipin", "zhandoufuhuo");
        ALislsUN.Instance.SendAdLogInfo("chuanshanjia", "video", "revive", "click", Singleton<GlobaldataManager>.Instance.firstLoginDay, Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
        // Stops the countdown before the ad plays, so it cannot expire and show the end screen
        // mid-ad.
        StopAllCoroutines();
        MonoSingleton_OnlyGM<AdvertManager>.instance.CreateRewardAd(delegate (bool b, int i, string s)
        {
            //观看广告成功复活
            MonoSingleton_OnlyGM<Global>.instance.UseReBirth = true;
            this.gameObject.SetActive(false);
            CharacterStatus.BeginRebirth(3);

        }, delegate (bool isClose)
        {
            MonoSingleton_OnlyGM<Global>.instance.UseReBirth = true;
            this.gameObject.SetActive(false);
            CharacterStatus.BeginRebirth(3);
        
        }, true);
    }

    public IEnumerator StartCutDown()
    {
        // One WaitForSeconds instance is reused for every tick instead of allocating one per
        // second.
        WaitForSeconds OneSecond = new WaitForSeconds(1);
        for (int i = MaxTime; i > 0; i--)
        {
            TimeCutDown.text = i.ToString();
            yield return OneSecond;
        }
        TimeEnd();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
