/*
 * Scratch behaviour that logs a UAV config entry, drives DOTween moves from key and mouse input,
 * shows a countdown text and orbits one target.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;

public class TTTest : MonoBehaviour
{
    public Transform t;
	public Text txt;
    int startTime;
    int _restTime;
    float speed = 10.0f;
    float time = 10;

	public Transform ttt;
    public Transform self;
    public Transform[] targets;
    int index;
	private void Start()
	{
        Debug.Log(Singleton<GetUAVConfig>.Instance.GetUAVCfg(40001).name);
        startTime = MyTimer.GetCurTickCount_Second();
        // startTime cancels out, so _restTime is always 10800.
        _restTime = startTime + 10800 - startTime;
    }
    public void SetTxt()
	{
        // Shows 3600 seconds minus the seconds elapsed since a fixed tick count, formatted by
        // ChangeTimeFormat.
        txt.text = ExchangeNumber.ChangeTimeFormat(3600 - (MyTimer.GetCurTickCount_Second() - 1397970));
    }
    public Vector3 GetRotateAngle(Transform t1 , Transform t2)
    {
        Vector3 Dir = t2.position - t1.position;
        Dir.Normalize();

        return Dir;
    }
    Vector3 roundPoint;
    float angleValue;
    private void Update()
    {

        if (Input.GetKeyUp(KeyCode.Q))
        {
          t.DOLocalMoveX(200, time);

        }
        if (Input.GetMouseButtonUp(0))
        {
            // Each click halves the duration (10, 5, 2.5 s…), kills the tweens on t, and restarts
            // the move to local x = 200 with id 123.
            time = time / 2;
            t.DOKill();
            Tween tween = t.DOLocalMoveX(200, time);
            tween.id = 123;

            Debug.Log(DOTween.PlayingTweens()[0].IsPlaying());
        }


        if(Input.GetKeyUp(KeyCode.Space))
        {
            Debug.Log(GetRotateAngle(self, targets[index % 4]));
            // index % 4 cycles through entries 0 to 3, so targets needs at least four items, and
            // index advances only after this read.
            self.eulerAngles = GetRotateAngle(self, targets[index++ % 4]);
        }
        // Moves targets[0] around a circle of radius 10 centred on this object's x and z, at
        // height 10, at one radian per second.
        roundPoint = transform.position + new Vector3(0 , 10 , 0);
        angleValue += Time.deltaTime;
        float z = roundPoint.z +  10 * Mathf.Cos(angleValue);
        float x = roundPoint.x + 10 * Mathf.Sin(angleValue);
        targets[0].position = new Vector3(x , 10, z);

    }
}
