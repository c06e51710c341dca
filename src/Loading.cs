/*
 * Shows a progress bar and a percentage while the NewMain scene loads in the background.
 * Activation is held back until loading reaches 0.9, and the scene switches after a 0.2 second
 * pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Loading : MonoBehaviour
{
    public Image PerImage;
    public Text PerText;
    AsyncOperation _async;//异步对象

    public void Start()
    {
        StartCoroutine(LoadingScene());
    }

    public IEnumerator LoadingScene()
    {
        //异步读取场景。
        _async = SceneManager.LoadSceneAsync("NewMain");

        //allowSceneActivation：不允许场景切换时，progress的最大值为0.9，阀值现在是固定的
        //“加载”会分两部分，progress
        ///progress  加载进度（0-1）
        ///AsyncOperation.progress：加载进度

        //不允许自动切换场景
        _async.allowSceneActivation = false;

        //获取进度
        while (!_async.isDone)
        {
            // A progress of 0.457 fills the bar to 0.457 and shows 45%, because the int cast
            // truncates.
            if (_async.progress <= 0.9f)
            {
                PerImage.fillAmount = _async.progress;
                PerText.text = ((int)(_async.progress * 100)).ToString() + "%";
            }
            else
            {
                PerImage.fillAmount = 1;
                PerText.text = "100%";
            }

            if (_async.progress >= 0.9f)
            {
                //当进度大于等于0.9的时候 场景还没有跳转成功 现在仅仅是加载场景 所以我们要强制的让他到1
                PerImage.fillAmount = 1;
                PerText.text = "100%";

                // The pause lets the full bar be seen before activation. After activation the loop
                // keeps running until isDone turns true.
                yield return new WaitForSeconds(.2f);
                //AsyncOperation.allowSceneActivation：允许自动切换场景
                _async.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}
