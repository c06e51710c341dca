/*
 * Turns joystick input into motor calls and, while enabled, drives the motor forward every frame.
 * Awake schedules SetCanMove to enable the component after 0.5 s.
 */
using UnityEngine;
public class CharacterInputController : MonoBehaviour
{
    protected CharacterMotor chMotor;
    protected float EffectOffset = 0.15f;


    public void Awake()
    {
        chMotor = GetComponent<CharacterMotor>();
        Invoke("SetCanMove", 0.5f);
    }
    private void SetCanMove()
    {
        this.enabled = true;
    }


    public void MoveBegin()// 点击开始按钮 开始游戏 
    {

        // Starts the first-game loader or the normal one, and only while the game has not started.
        if (!MonoSingleton_OnlyGM<Global>.instance.IsStart)
        {
            if (MonoSingleton_OnlyGM<Global>.instance.IsFirstGame)
            {
                MonoSingleton_OnlyGM<LoadFirstGame>.instance.StartGame(); //第一局游戏开始
            }
            else
            {
                MonoSingleton_OnlyGM<LoadGame>.instance.StartGame(); 
            }
        }
    }
    public void TouchBegin()
    {

    }
    public void TouchEnd()
    {

    }

    public void Move(Vector2 move)
    {
        // Dead zone: input with both axes within ±0.15 is ignored. For example, (0.1, -0.1) does
        // nothing, while (0.2, 0) turns.
        if (move.x > EffectOffset || move.x < -EffectOffset || move.y > EffectOffset || move.y < -EffectOffset)
        {
            chMotor.MoveRotation(move.x, move.y);
        }
    }

    void Update()
    {
        chMotor.MoveForward();
    }
}
