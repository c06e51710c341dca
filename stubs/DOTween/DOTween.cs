// Stand-in for DOTween (Demigiant), not the real library: only what src/ calls. Tweens move their value over the Engine frame steps.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Unset means the default ease (OutQuad).</summary>
    public enum Ease { Unset, Linear, OutQuad }
    public enum LoopType { Restart, Yoyo }
    /// <summary>Fast: the shortest way to the end rotation. FastBeyond360: the euler angles move as given, so more than a full turn is possible.</summary>
    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>
    /// A running tween. It starts at the first frame step after it is made:
    /// then it reads its start value, and each step applies the eased value for the time passed.
    /// When its loops are over it applies the end, runs onComplete and is dropped.
    /// </summary>
    public abstract class Tween
    {
        /// <summary>Runs once when the tween ends (after all its loops), or when Complete() is called.</summary>
        public TweenCallback onComplete;
        public object id;
        public object target { get; internal set; }

        internal float duration;
        internal int loops = 1;              // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal bool active = true;         // false once killed or completed
        internal bool started;
        internal bool completed;
        float elapsed;

        internal Action begin;               // reads the start value
        internal Action<float> apply;        // applies the value at eased progress p (0 start, 1 end)

        /// <summary>Jumps to the end, runs onComplete and stops. Does nothing to tweens that loop forever.</summary>
        public void Complete()
        {
            if (!active || loops < 0) return;
            Start();
            ApplyAt(loops - 1, 1f);
            Finish();
        }
        /// <summary>Stops the tween where it is (complete=true: jumps to the end and runs onComplete first).</summary>
        public void Kill(bool complete = false)
        {
            if (complete) Complete();
            active = false;
        }
        public bool IsPlaying() { return active && !completed; }

        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        void Start()
        {
            if (started) return;
            started = true;
            begin?.Invoke();
        }

        internal void Advance(float dt)
        {
            elapsed += dt;
            Start();
            float run = elapsed;
            if (duration <= 0f)
            {
                if (loops < 0) { ApplyAt(0, 1f); return; }
                ApplyAt(loops - 1, 1f);
                Finish();
                return;
            }
            if (loops >= 0 && run >= loops * duration - 1e-5f)
            {
                ApplyAt(loops - 1, 1f);
                Finish();
                return;
            }
            int loop = (int)Math.Floor(run / duration);
            float t = (run - loop * duration) / duration;
            ApplyAt(loop, Math.Min(1f, Math.Max(0f, t)));
        }

        /// <summary>Applies the value at time fraction t of the given loop: Yoyo plays odd loops backwards.</summary>
        void ApplyAt(int loop, float t)
        {
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float p = backwards ? Eases.Evaluate(ease, 1f - t) : Eases.Evaluate(ease, t);
            try { apply(p); }
            catch (Exception e) { Engine.ReportError(e); }
        }

        void Finish()
        {
            completed = true;
            active = false;
            TweenCallback callback = onComplete;
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Engine.ReportError(e); }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            TweenManager.Add(this);
        }
    }

    static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return 1f - (1f - t) * (1f - t); // OutQuad, also the default
            }
        }
    }

    /// <summary>Keeps the live tweens and advances them once a frame step (Engine.OnUpdate) by Time.deltaTime.</summary>
    static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.OnUpdate += Update;
            Engine.ResetHooks += () => tweens.Clear();
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone) { t.active = false; continue; }
                t.Advance(dt);
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static int Kill(Func<Tween, bool> match, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.active && match(t)) { t.Kill(complete); n++; }
            tweens.RemoveAll(t => !t.active);
            return n;
        }

        /// <summary>A tween from the getter's value (read when it starts) to endValue, applied through the setter.</summary>
        internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener(target, duration);
            T start = default(T);
            tw.begin = () => start = getter();
            tw.apply = p => setter(p >= 1f ? endValue : p <= 0f ? start : lerp(start, endValue, p));
            return tw;
        }

        internal static float Lerp(float a, float b, float p) { return a + (b - a) * p; }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p)); }
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float p) { return new Vector2(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p)); }
        internal static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
        internal static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v; }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Make(null, () => getter(), v => setter(v), endValue, duration, TweenManager.Lerp);
        }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenManager.Make(null, () => getter(), v => setter(v), endValue, duration,
                (a, b, p) => (int)Math.Round(a + (b - a) * (double)p, MidpointRounding.AwayFromZero));
        }

        /// <summary>Kills every tween whose target or id is <paramref name="targetOrId"/>; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            return TweenManager.Kill(t => ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId), complete);
        }

        /// <summary>The tweens now playing (made, not over), oldest first.</summary>
        public static List<Tween> PlayingTweens()
        {
            var list = new List<Tween>();
            foreach (Tween t in TweenManager.tweens) if (t.IsPlaying()) list.Add(t);
            return list;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>loops -1: forever; Yoyo plays every second loop backwards.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < 0 ? -1 : Math.Max(1, loops); return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.SetLoops(loops); t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        // ---- Transform ----
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, TweenManager.Lerp);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Make(target, () => target.localPosition, v => target.localPosition = TweenManager.Snap(v, snapping), endValue, duration, TweenManager.Lerp);
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.Make(target, () => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(TweenManager.Snap(v, snapping), p.y, p.z);
            }, endValue, duration, TweenManager.Lerp);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.Make(target, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, TweenManager.Snap(v, snapping), p.z);
            }, endValue, duration, TweenManager.Lerp);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.FastBeyond360)
                return TweenManager.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, TweenManager.Lerp);
            Quaternion end = Quaternion.Euler(endValue);
            return TweenManager.Make(target, () => target.localRotation, v => target.localRotation = v, end, duration, Quaternion.Slerp);
        }
        /// <summary>Moves the world position to endValue along numJumps arcs, each jumpPower high.</summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            return TweenManager.Make(target, () => target.position, v => target.position = TweenManager.Snap(v, snapping), endValue, duration, (a, b, p) =>
            {
                float s = p * jumps;
                float f = s - (float)Math.Floor(s);
                return TweenManager.Lerp(a, b, p) + Vector3.up * (jumpPower * 4f * f * (1f - f));
            });
        }

        // ---- RectTransform ----
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Make(target, () => target.sizeDelta, v => target.sizeDelta = snapping ? (Vector2)TweenManager.Snap((Vector3)v, true) : v, endValue, duration, TweenManager.Lerp);
        }

        // ---- UI ----
        /// <summary>Tweens the alpha of the graphic's color (Image, Text, any Graphic).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenManager.Make(target, () => target.color.a, a =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration, TweenManager.Lerp);
        }
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Min(1f, Math.Max(0f, endValue));
            return TweenManager.Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, TweenManager.Lerp);
        }
        /// <summary>
        /// Writes endValue over the text one character at a time: at progress p the first p of its
        /// characters are shown, followed by what is left of the old text past them. With rich text,
        /// tags count as no characters and are written whole.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            string end = endValue ?? "";
            return TweenManager.Make(target, () => target.text ?? "", v => target.text = v, end, duration,
                (start, e, p) => TextAt(start, e, p, richTextEnabled));
        }
        static string TextAt(string start, string end, float p, bool rich)
        {
            int shown = (int)Math.Round(Visible(end, rich) * p, MidpointRounding.AwayFromZero);
            string head = end.Substring(0, Cut(end, shown, rich));
            return shown < Visible(start, rich) ? head + start.Substring(Cut(start, shown, rich)) : head;
        }
        static int TagEnd(string s, int i, bool rich)
        {
            if (!rich || s[i] != '<') return -1;
            int close = s.IndexOf('>', i);
            return close > i ? close : -1;
        }
        static int Visible(string s, bool rich)
        {
            int n = 0;
            for (int i = 0; i < s.Length; i++) { int t = TagEnd(s, i, rich); if (t >= 0) i = t; else n++; }
            return n;
        }
        /// <summary>The index just past the first <paramref name="count"/> visible characters and the tags that follow them.</summary>
        static int Cut(string s, int count, bool rich)
        {
            int i = 0, n = 0;
            while (i < s.Length)
            {
                int t = TagEnd(s, i, rich);
                if (t >= 0) { i = t + 1; continue; }
                if (n == count) break;
                n++; i++;
            }
            return i;
        }

        // ---- any component ----
        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
