/*
 * A per-frame timer service. Run, RunOnce and RunUpdate add entries to a list that Update walks
 * each frame: every-frame entries are called directly, and the others count down by scaled or
 * unscaled delta time. Pause, Resume and Unschedule look entries up by delegate and change the
 * first match. The object is kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Scheduler : Util.MonoSingleton<Scheduler>
{
    /// <summary>
    /// One scheduled entry. When isActivity is false, Update skips the entry entirely, so its
    /// countdown freezes.
    /// </summary>
    private class SchedulerInfo
    {
        public Action action;
        public bool isActivity;
        public bool isOnce;
        public bool isUpdate;

        public float intervalTime; //间隔时间
        public float countDown; // 倒计时
        public bool isIgnoreTimeScale;
    }

    private SchedulerInfo tmpInfo;
    private List<SchedulerInfo> _actions = new List<SchedulerInfo>();

    /// <summary>
    /// 循环调用, time为首次调用前的延迟, rate为之后每次间隔, 直到Unschedule
    /// </summary>
    public void Run(Action action, float time, float rate, bool isIgnoreTimeScale = false)
    {
        SchedulerInfo info = new SchedulerInfo();
        info.action = action;
        // A time of 0 fires on the next Update. After each call the countdown resets to rate, so
        // time 2 with rate 1 fires near 2s, 3s and 4s.
        info.countDown = time;
        info.intervalTime = rate;
        info.isActivity = true;
        info.isOnce = false;
        info.isUpdate = false;
        info.isIgnoreTimeScale = isIgnoreTimeScale;

        _actions.Add(info);
    }

    /// <summary>
    /// 单次调用
    /// </summary>
    public void RunOnce(Action action, float time, bool isIgnoreTimeScale = false)
    {
        if (action == null)
        {
            return;
        }

        SchedulerInfo info = new SchedulerInfo();
        info.action = action;
        info.countDown = time; // countdown
        info.isActivity = true;
        info.isOnce = true;
        info.isUpdate = false;
        info.isIgnoreTimeScale = isIgnoreTimeScale;

        _actions.Add(info);
    }

    /// <summary>
    /// 添加Update调用
    /// </summary>
    public void RunUpdate(Action action)
    {
        if (action == null)
        {
            return;
        }

        SchedulerInfo info = new SchedulerInfo();
        info.action = action;
        info.isActivity = true;
        // Update entries ignore countdown and time scale and run once per frame while active.
        info.isUpdate = true;

        _actions.Add(info);
    }

    public void Pause(Action action)
    {
        if (action == null)
        {
            return;
        }

        // Matching uses delegate equality: a lambda written again elsewhere will not match the
        // registered one, but the same method on the same target will.
        SchedulerInfo info = _actions.Find(p => p.action.Equals(action));
        if (info != null)
        {
            info.isActivity = false;
        }
    }

    public void PauseAll()
    {
        for (int i = 0; i < _actions.Count; ++i)
        {
            _actions[i].isActivity = false;
        }
    }

    public void Resume(Action action)
    {
        if (action == null)
        {
            return;
        }

        SchedulerInfo info = _actions.Find(p => p.action.Equals(action));
        if (info != null)
        {
            info.isActivity = true;
        }
    }

    public void ResumeAll()
    {
        for (int i = 0; i < _actions.Count; ++i)
        {
            _actions[i].isActivity = true;
        }
    }

    public void Unschedule(Action action)
    {
        if (action == null)
        {
            return;
        }

        SchedulerInfo info = _actions.Find(p => p.action.Equals(action));
        if (info != null)
        {
            _actions.Remove(info);
        }
    }

    public void UnscheduleAll()
    {
        _actions.Clear();
    }

    // Use this for initialization
    void Start()
    {
        // Pending entries keep running after a scene change.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (_actions.Count == 0)
        {
            return;
        }

        // Looping over a snapshot lets callbacks add or remove entries mid-pass; entries added
        // during the pass start on the next frame.
        SchedulerInfo[] actions = _actions.ToArray();
        for (int i = actions.Length - 1; i >= 0; --i)
        {
            // A callback may have unscheduled entries not reached yet.
            if (!_actions.Contains(actions[i])) continue;
            tmpInfo = actions[i];

            if (tmpInfo.isActivity)
            {
                if (tmpInfo.isUpdate)
                {
                    tmpInfo.action();
                    continue;
                }

                // The countdown is reduced before the check, so timing resolves to whole frames: a
                // 1s entry at 60fps fires on about the 60th frame.
                tmpInfo.countDown -= tmpInfo.isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tmpInfo.isOnce)
                {
                    if (tmpInfo.countDown <= 0)
                    {
                        // The entry is removed and deactivated before its call, so it fires once.
                        _actions.Remove(tmpInfo);
                        tmpInfo.isActivity = false;
                        tmpInfo.action();
                    }
                }
                else
                {
                    if (tmpInfo.countDown <= 0)
                    {
                        tmpInfo.action();
                        // Resetting to the interval instead of adding it drops any overshoot, so
                        // each cycle can run up to a frame late. An interval of 0 fires every
                        // frame.
                        tmpInfo.countDown = tmpInfo.intervalTime;
                    }
                }
            }
        }
    }

}
