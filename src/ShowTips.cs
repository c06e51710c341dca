/*
 * Shows one tip at a time. Show sets the text, makes the image and text opaque, and after one
 * second through Scheduler fades both out over 0.5s and then hides the object; calls made while
 * the tip is visible are ignored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShowTips : MonoBehaviour
{
    public Image img;
    public Text txt;
    public static ShowTips Instance;

    public Action showEndCallBack;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Hidden at Start so the tip appears only through Show; Instance is set in Awake, so
        // callers can reach it while inactive.
        gameObject.SetActive(false);
    }

    public void Show(string tips)
    {
        if (gameObject.activeSelf) return;
        txt.text = tips;
        gameObject.SetActive(true);
        txt.DOFade(1, 0);
        img.DOFade(1, 0);
        Scheduler.Instance.RunOnce(() =>
        {
            txt.DOFade(0, 0.5f);
            img.DOFade(0, 0.5f).onComplete = () =>
            {
                gameObject.SetActive(false);
            };
            // Runs when the fade begins, not when the object is hidden.
            showEndCallBack?.Invoke();
        }, 1f);
    }
}
