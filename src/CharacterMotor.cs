/*
 * Moves the character along its facing each frame, turns it toward input and manages passive speed
 * boosts. Effective speed is moveSpeed times SpeedRatio: SpeedUp changes moveSpeed additively in
 * steps of DefaultSpeed, while the slow-down methods set the ratio. Every second frame of motion
 * it asks CharacterDrawPath for a point spanning the distance covered, and every frame it ages all
 * points.
 */
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    private CharacterDrawPath _CharacterDrawPath;
    private CharacterStatus _CharacterStatus;

    public Transform CenterPoint;

    public Vector3 nowPoint;
    public float RotationSpeed = 0.01f;

    public float moveSpeed = 10; //移动速度
    public float DefaultSpeed = 10;//移动速度
    /// <summary>
    /// Multiplier on top of moveSpeed; 1 means no slow-down.
    /// </summary>
    private float SpeedRatio = 1;

    private float moveDistance;//移动的距离

    public bool InSpeedUp;
    float CreatePathLength = 0;
    Transform MyTransform;
    public void Awake()
    {
        _CharacterDrawPath = GetComponent<CharacterDrawPath>();
        _CharacterStatus = GetComponent<CharacterStatus>();
        nowPoint = transform.position;

        MyTransform = this.transform;
    }

    /// <summary>
    /// 3级自动加速技能
    /// </summary>
    public void SetPassiveSkillSpeedUp()
    {
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel(Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(30006).SkillName, _CharacterStatus.GetTipsShowPoint());

        // The level index is CheckSkillLevel of the wheel's star minus 1. The configured addition
        // times 100, truncated, is the active time given to the countdown and to RunOnce.
        int activeTime = (int)(Singleton<GetAllSkillCfg>.Instance.GetAddition(30006, Singleton<CarComponentManager>.Instance.CheckSkillLevel(this._CharacterStatus.chBuilder.WheelLev) - 1) * 100f);

        // Adds 1% of DefaultSpeed each second until the scheduled callback cancels the repeat. The
        // speed already gained is not taken back.
        InvokeRepeating("PassiveSpeedUpSkill", 0, 1f);
        var buffCountDown = _CharacterStatus.ChBuff.ShowOtherBuffCutDown(BuffType.SpeedUp_1, activeTime, activeTime);
        Scheduler.Instance.RunOnce(() =>
        {
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(buffCountDown.gameObject);
            MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel("加速上限", _CharacterStatus.GetTipsShowPoint());
            CancelInvoke("PassiveSpeedUpSkill");
        }, activeTime);

    }
    public void PassiveSpeedUpSkill()
    {
        SpeedUp(0.01f);
    }

    /// <summary>
    /// 1级自动加速技能
    /// </summary>

    public void SetPassiveSkillBirthSpeedUp()
    {
        MonoSingleton_OnlyGM<UIManager>.instance.CreateHpUpTipsLabel(Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(30007).SkillName, _CharacterStatus.GetTipsShowPoint());

        _CharacterStatus.ChBuff.BirthSpeedUpBuff.SetActive(true);
        AllSkillConfig config = Singleton<GetAllSkillCfg>.Instance.GetSkillConfig(30007);
        string[] add = config.DeltaNum.Split(',');
        string[] init = config.initNum.Split(',');
        int playerLevel = Singleton<CarComponentManager>.Instance.CheckSkillLevel(this._CharacterStatus.chBuilder.WheelLev) - 1;
        // DeltaNum and initNum are comma-separated. Entry 0 gives the duration and entry 1 a
        // percent boost, each computed as init plus delta times level. Example: init "5,20", delta
        // "1,5" and level 1 give 6 and 0.25, which adds 2.5 at DefaultSpeed 10.
        float activeTime = (float)((double.Parse(init[0]) + double.Parse(add[0]) * playerLevel));
        float speed = (float)((double.Parse(init[1]) + double.Parse(add[1]) * playerLevel)) / 100f;
        SpeedUp(speed);
        var buffCountDown = _CharacterStatus.ChBuff.ShowOtherBuffCutDown(BuffType.SpeedUp_2, activeTime, activeTime);
        Scheduler.Instance.RunOnce(() =>
        {
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObject(buffCountDown.gameObject);
            _CharacterStatus.ChBuff.BirthSpeedUpBuff.SetActive(false);
            // The same amount is subtracted when the buff ends.
            SpeedUp(-speed);
        }, activeTime);
    }


    public void SpeedUp(float speed)
    {
        // Example: DefaultSpeed 10 and speed 0.01 add 0.1; negative values slow down.
        moveSpeed += DefaultSpeed * speed;
    }


    public void ShowSpeedUpFx(bool show)
    {
 
    }

    public void EnterSpeedDown(bool SpeedDown, float speedDownRatio = 0.6f)
    {
        SpeedRatio = SpeedDown ? speedDownRatio : 1;
    }


    public void SetSpeedRatio(float ratio)
    {
        SpeedRatio = ratio;
    }



    public void MoveForward()
    {
        if (_CharacterStatus.InReBirth)
        {
            return;
        }
        if (!_CharacterStatus.IsDie) ///死了就别走了 好么大哥
        {
            MyTransform.Translate(MyTransform.forward * Time.deltaTime * moveSpeed * SpeedRatio, Space.World);
            // Distance is measured from the position saved last frame.
            moveDistance = Vector3.Distance(nowPoint, MyTransform.position);
            nowPoint = MyTransform.position;
            CreatePathLength += moveDistance;
            // Points are created every other frame. The length from the skipped frame carries into
            // the next point and is then reset.
            if (create)
            {
                _CharacterDrawPath.AddPathPoint(this.CenterPoint.position, this.CenterPoint.rotation, CreatePathLength);
                CreatePathLength = 0;
            }
            create = !create;
            _CharacterDrawPath.CheckAllPointDistance(moveDistance);
        }
    }
    bool create = true;
    private void OnEnable()
    {
        // Resetting nowPoint keeps any jump made while disabled from counting as distance.
        create = true;
        nowPoint = transform.position;
    }

    private void OnDisable()
    {
        CreatePathLength = 0;
    }

    public void MoveRotation(float x, float z) // 转弯
    {  
        if (_CharacterStatus.LostControllTime > 0)
        {
            return;
        }
        if (!_CharacterStatus.IsDie)
        {
            // The lerp factor is RotationSpeed times frame time, so the default 0.01 turns slowly.
            // Turning is ignored while control is lost or the character is dead.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new Vector3(x, 0, z), Vector3.up), RotationSpeed * Time.deltaTime);
        }
    }

    public delegate void DistanceChange(float distance);
    public event DistanceChange DisChangeEvent;

    public Quaternion GetLerpRotationAndCheckSpeedUp(Quaternion myQt,Quaternion TargetQt)
    {
        // Returns the current rotation while control is lost. While DuQiCeng is positive, it
        // ignores the target and steers from this transform's rotation toward the terrain center.
        if (_CharacterStatus.LostControllTime > 0)
        {
            return myQt;
        }
        else if (_CharacterStatus.DuQiCeng >0)
        {
            return Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(GameTerrainConfig.TerrainCenter - transform.position), Time.deltaTime * RotationSpeed);
        }
        else
        {
            return Quaternion.Lerp(myQt, TargetQt, Time.deltaTime *RotationSpeed);
            
        }
    }
}
