/*
 * Shakes the view by jittering the camera's viewport rect while the static isshakeCamera flag is
 * set, then restores the full-screen rect.
 */
using UnityEngine;
using System;

public class CameraController : MonoBehaviour
{
    public Camera cam;
    public static bool isshakeCamera ;
    float shakeTime;
    float fps =20f;
    float frameTime;
    float shakeDelta =0.005f;
    void Start()
    {
        shakeTime = 0.02f;
        fps = 30f;
        frameTime = 0.03f;
        shakeDelta = 0.02f;
    }
 
    // Update is called once per frame
    void Update()
    {
        // Any script starts a shake by setting isshakeCamera, and shakeTime holds the remaining
        // duration in seconds, counted down each frame.
        if (isshakeCamera&&shakeTime>0f)
        {
            //小于0 时停止震动
            shakeTime -= Time.deltaTime;

            if (shakeTime <= 0f)
            {
                cam.rect = new Rect(0f, 0f, 1f, 1f);
                isshakeCamera = false;
                // The next shake lasts 0.2 s and re-jitters at 20 fps, while the first uses the
                // 0.02 s and 30 fps set in Start.
                shakeTime = 0.2f;
                fps = 20f;
                frameTime = 0.03f;
            }
            else
            {
               
                frameTime += Time.deltaTime;
                //计时1/fps 执行一次
                if (frameTime > 1.0 / fps)
                {
                    // At 30 fps the offset changes about every 0.033 s, and each axis moves by a
                    // random amount within ±shakeDelta (±0.02) of the viewport.
                    frameTime =0;
                    //摄像机随机偏移，随机值由震动幅度（shakeDelta）控制
                    cam.rect = new Rect(shakeDelta * (-1f + 2f * UnityEngine.Random.value), shakeDelta * (-1f + 2f * UnityEngine.Random.value), 1f, 1f);
                }
               
            }
           
        }
    }
   
}
