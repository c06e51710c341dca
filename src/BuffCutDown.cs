/*
 * Runs a countdown for one active buff. SetType picks the buff's icon and remembers its type. Each
 * frame, Update lowers LeftTime and drains RemainImage as LeftTime over TotalTime. When time runs
 * out, it fires TimesUpEvent once with this transform and the type. LeftTime and TotalTime are set
 * from outside. The End flag stops the event from repeating until LeftTime is raised above zero
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffCutDown : MonoBehaviour {
    public Image RemainImage;
    public Image IconImage;
    public float LeftTime;
    private Transform FollowTarget;
    public Vector3 TargetPos;
    public BuffTimesUp TimesUpEvent;
    /// <summary>
    /// Divisor for the fill ratio, so it must equal the full duration written to LeftTime. For
    /// example, TotalTime 10 with LeftTime 4 gives a fill of 0.4.
    /// </summary>
    public float TotalTime = 0.1f;
    private bool End;
    private BuffType MyType;
    public void SetFollowTarget(Transform target)
    {
        
    }
    public void SetType(BuffType buffType)
    {
        MyType = buffType ;
        // Buff types without a case leave IconImage's current sprite as it was.
        switch (buffType)
        {
            case BuffType.God:
                IconImage.sprite = MonoSingleton_OnlyGM<ResourceManager>.instance.GetBuffCutDownIcon("God");
                break;
            case BuffType.Magnet:
                IconImage.sprite = MonoSingleton_OnlyGM<ResourceManager>.instance.GetBuffCutDownIcon("Magnet");
                break;
            case BuffType.DoubleCrit:
                IconImage.sprite = MonoSingleton_OnlyGM<ResourceManager>.instance.GetBuffCutDownIcon("Crit");
                break;
            case BuffType.OneKill:
                IconImage.sprite = MonoSingleton_OnlyGM<ResourceManager>.instance.GetBuffCutDownIcon("OneKill");
                break;
            case BuffType.SpeedUp:
                IconImage.sprite = MonoSingleton_OnlyGM<ResourceManager>.instance.GetBuffCutDownIcon("Speed");
                break;
            case BuffType.SpeedUp_1:
                IconImage.sprite = MonoSingleton_OnlyGM<ResourceManager>.instance.GetBuffCutDownIcon("SpeedUp_1");
                break;
            case BuffType.SpeedUp_2:
                IconImage.sprite = MonoSingleton_OnlyGM<ResourceManager>.instance.GetBuffCutDownIcon("SpeedUp_2");
                break;
            case BuffType.Recover:
                IconImage.sprite = MonoSingleton_OnlyGM<ResourceManager>.instance.GetBuffCutDownIcon("Recover");
                break;
        }

    }
    void Update()
    {
        LeftTime -= Time.deltaTime;
        // End latches the expiry, so the event fires only on the first frame at or below zero,
        // while LeftTime keeps falling afterwards.
        if (LeftTime <= 0 && !End)
        {
            End = true;
            if (TimesUpEvent != null)
                TimesUpEvent(transform,MyType);
        }
        else if (LeftTime > 0)
        {
            RemainImage.fillAmount = LeftTime / TotalTime;
            // Clearing End while time remains lets a buff whose LeftTime was topped up after
            // expiring fire the event again when it next runs out.
            End = false;
        }
    }
}
