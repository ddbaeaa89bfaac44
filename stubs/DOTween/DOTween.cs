// Stand-in for DOTween (DG.Tweening, .Core, .Plugins.Options): tweens that move values with scaled time each
// frame, with the shortcuts, eases and loops the game calls; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core { class Marker { } }
namespace DG.Tweening.Plugins.Options { class Marker { } }

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InQuad, OutQuad, InCubic, OutBack, InOutBack, OutElastic }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action setup;
        internal Action<float> apply;
        internal bool punch;
        bool started;
        public bool active { get; internal set; } = true;
        public float timeScale = 1;
        public TweenCallback onComplete;

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) { Goto(1); onComplete?.Invoke(); }
            active = false;
        }

        bool TargetGone => target is UnityEngine.Object o && o == null;

        void Goto(float t)
        {
            if (!started) { started = true; setup?.Invoke(); }
            apply(punch ? t : Easing.Apply(ease, t));
        }

        internal void Tick(float dt)
        {
            if (!active) return;
            if (TargetGone) { active = false; return; }
            dt *= timeScale;
            elapsed += dt;
            while (true)
            {
                float span = duration <= 0 ? 0 : elapsed / duration;
                bool loopEnds = span >= 1;
                float t = Math.Min(1, span);
                bool back = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
                Goto(back ? 1 - t : t);
                if (!loopEnds) return;
                loopsDone++;
                if (loops >= 0 && loopsDone >= Math.Max(1, loops))
                {
                    active = false;
                    onComplete?.Invoke();
                    return;
                }
                elapsed -= duration;
                if (duration <= 0) return;
            }
        }
    }
    public class Tweener : Tween { }

    static class Easing
    {
        internal static float Apply(Ease e, float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    return t < 0.5f ? (float)(Math.Pow(2 * t, 2) * ((s2 + 1) * 2 * t - s2)) / 2
                                    : (float)(Math.Pow(2 * t - 2, 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
                case Ease.OutElastic:
                    return t == 0 || t == 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Advances every tween by the frame's scaled time (called by the player loop).</summary>
        public static void Tick(float dt)
        {
            foreach (var t in tweens.ToList()) t.Tick(dt);
            tweens.RemoveAll(t => !t.active);
        }

        public static int Kill(object target, bool complete = false)
        {
            var list = tweens.Where(t => t.active && Equals(t.target, target)).ToList();
            foreach (var t in list) t.Kill(complete);
            return list.Count;
        }
        public static void KillAll(bool complete = false) { foreach (var t in tweens.ToList()) t.Kill(complete); }

        /// <summary>A tween from the getter's value at its start to the end value.</summary>
        public static Tweener To<T>(Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, object target)
        {
            var tw = new Tweener { target = target, duration = duration };
            T start = default;
            tw.setup = () => start = get();
            tw.apply = k => set(lerp(start, end, k));
            tweens.Add(tw);
            return tw;
        }

        internal static Tweener Punch(Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity, object target)
        {
            var tw = To(get, set, Vector3.zero, duration, null, target);
            Vector3 start = default;
            tw.punch = true;
            tw.setup = () => start = get();
            // This stub ignores elasticity: the punch is a sine wave that fades linearly to zero,
            // while DOTween also uses elasticity to shape how far the value swings back.
            tw.apply = k => set(k >= 1 ? start : start + punch * ((float)Math.Sin(k * Math.PI * Math.Max(1, vibrato) / 2) * (1 - k)));
            return tw;
        }
        internal static Vector3 V3(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
        internal static float F(float a, float b, float k) => a + (b - a) * k;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType type = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = type; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener V(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d) => DOTween.To(get, set, end, d, DOTween.V3, t);
        static Tweener Axis(Transform t, Func<Vector3> get, Action<Vector3> set, int axis, float end, float d)
            => DOTween.To(() => get()[axis], v => { var p = get(); p[axis] = v; set(p); }, end, d, DOTween.F, t);

        /// <summary>
        /// This stub ignores snapping for every move shortcut, while in DOTween true rounds the
        /// tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float d, bool snapping = false) => V(t, () => t.position, v => t.position = v, end, d);
        public static Tweener DOMoveX(this Transform t, float end, float d, bool snapping = false) => Axis(t, () => t.position, v => t.position = v, 0, end, d);
        public static Tweener DOMoveY(this Transform t, float end, float d, bool snapping = false) => Axis(t, () => t.position, v => t.position = v, 1, end, d);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d, bool snapping = false) => V(t, () => t.localPosition, v => t.localPosition = v, end, d);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d, bool snapping = false) => Axis(t, () => t.localPosition, v => t.localPosition = v, 0, end, d);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d, bool snapping = false) => Axis(t, () => t.localPosition, v => t.localPosition = v, 1, end, d);
        public static Tweener DOScale(this Transform t, Vector3 end, float d) => V(t, () => t.localScale, v => t.localScale = v, end, d);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.eulerAngles, v => t.eulerAngles = v, end, d, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, d, mode);

        static Tweener Rotate(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d, RotateMode mode)
        {
            // This stub treats WorldAxisAdd like LocalAxisAdd and adds to the Euler angles, while
            // DOTween rotates around world axes for WorldAxisAdd.
            bool add = mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd;
            var tw = DOTween.To(get, set, end, d, DOTween.V3, t);
            Vector3 from = default, to = end;
            tw.setup = () =>
            {
                from = get();
                if (add) to = from + end;
                else if (mode == RotateMode.Fast)
                    for (int i = 0; i < 3; i++) { float diff = (end[i] - from[i]) % 360; if (diff > 180) diff -= 360; if (diff < -180) diff += 360; to[i] = from[i] + diff; }
            };
            tw.apply = k => set(DOTween.V3(from, to, k));
            return tw;
        }

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1)
            => DOTween.Punch(() => t.localScale, v => t.localScale = v, punch, d, vibrato, elasticity, t);
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1)
            => DOTween.Punch(() => t.localEulerAngles, v => t.localEulerAngles = v, punch, d, vibrato, elasticity, t);
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float d, bool snapping = false)
            => DOTween.To(() => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), end, d, DOTween.F, t);

        static Tweener Fade(object target, Func<Color> get, Action<Color> set, float end, float d)
            => DOTween.To(() => get().a, a => { var c = get(); c.a = a; set(c); }, end, d, DOTween.F, target);
        public static Tweener DOFade(this SpriteRenderer r, float end, float d) => Fade(r, () => r.color, c => r.color = c, end, d);
        public static Tweener DOFade(this Material m, float end, float d) => Fade(m, () => m.color, c => m.color = c, end, d);
        public static Tweener DOFade(this Graphic g, float end, float d) => Fade(g, () => g.color, c => g.color = c, end, d);
        public static Tweener DOOrthoSize(this Camera c, float end, float d) => DOTween.To(() => c.orthographicSize, v => c.orthographicSize = v, end, d, DOTween.F, c);
        public static Tweener DOFieldOfView(this Camera c, float end, float d) => DOTween.To(() => c.fieldOfView, v => c.fieldOfView = v, end, d, DOTween.F, c);

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
    }
}
