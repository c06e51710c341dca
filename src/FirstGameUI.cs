/*
 * Positions and toggles the tutorial's screen elements: a set of step tips that trail the player
 * on screen, a pulsing continue button, a guide panel opened with a close callback, and the scene
 * change when the tutorial ends.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FirstGameUI : MonoSingleton_OnlyGM<FirstGameUI>
{

    public Image TargetGuidPoint;
    public Button continueButton;

    public Transform[] GuidTextTips;
    public Transform PlayerTrans;
    public FirstGuidTips guidtips;
    /// <summary>
    /// The panel is activated before SetInfo, so its OnEnable resets the click lock first.
    /// </summary>
    public void ShowGuidTips(string text, CloseCallBack closeCallBack) {
        guidtips.gameObject.SetActive(true);
        guidtips.SetInfo(text, closeCallBack);
    }
    public void Awake()
    {
        // All tips start hidden; FirstGameGuid.Start later shows the first one.
        ShowCurTips(-1);
    }
    void Start ()
    {
        ShowEndButton(false);
        // Yoyo loop without end between the current scale and 1.2, each half taking 0.3 s.
        continueButton.transform.DOScale(Vector3.one*1.2f,0.3f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.OutQuad);
        Vector3 target = Camera.main.WorldToScreenPoint(PlayerTrans.position);
        target.x *= MonoSingleton_OnlyGM<Global>.instance.ScreenScalex;
        target.y *= MonoSingleton_OnlyGM<Global>.instance.ScreenScaley;
        // Initial placement is 150 above the player, below FollowPlayer's 210, so the tips glide
        // upward over the first frames.
        target.y += 150;

        for (int i = 0; i < GuidTextTips.Length; i++)
        {
            GuidTextTips[i].localPosition = target;
        }
    }

    public void LateUpdate()
    {
        FollowPlayer();
    }

    public void FollowPlayer()
    {
        Vector3 target = Camera.main.WorldToScreenPoint(PlayerTrans.position);
        target.x *= MonoSingleton_OnlyGM<Global>.instance.ScreenScalex;
        target.y *= MonoSingleton_OnlyGM<Global>.instance.ScreenScaley;
        target.y += 210;

        for (int i = 0; i < GuidTextTips.Length; i++)
        {
            // Eases each tip toward the target; at 60 fps, about a quarter of the gap closes each
            // frame (1/60 × 15).
            GuidTextTips[i].localPosition = Vector3.Lerp(GuidTextTips[i].localPosition, target, Time.deltaTime * 15);
        }
    }

    public void ShowEndButton(bool isShow)
    {
        //炫出继续游戏按钮
        continueButton.gameObject.SetActive(isShow);
    }


    public void ShowCurTips(int index)
    {
        for (int i = 0; i < GuidTextTips.Length; i++)
        {
            // Any index outside the array, such as -1, hides every tip.
            if (i == index)
            {
                GuidTextTips[i].gameObject.SetActive(true);
            }
            else
            {
                GuidTextTips[i].gameObject.SetActive(false);
            }
        }
    }


    public IEnumerator CleanTips()
    {
        yield return new WaitForSeconds(5);
        ShowCurTips(-1);
    }

    
    public void EndStudy()
    {
        // Reports stage 10, clears the new-player flag and calls AddBox(0) before loading NewMain.
        ALislsUN.Instance.SendGuideInfo("10", Singleton<GlobaldataManager>.Instance.firstLoginDay, (DateTime.Now.ToUniversalTime().Ticks / 10000000L).ToString(), Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),
            Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
        Singleton<GlobaldataManager>.Instance.isNewPlayer = false;
        Singleton<GlobaldataManager>.Instance.AddBox(0);
        SceneManager.LoadScene("NewMain");

    }

    public Transform GetTargetGuidPoint()
    {
        return TargetGuidPoint.transform;
    }
}
