// Stand-in for DOTween's tweens and settings: eased steps from the start value, loops, speed base, callbacks, Kill, paths.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public int loops = 1;
        public LoopType loopType;
        internal object target;
        internal float duration;
        internal Ease easeType = DOTween.defaultEaseType;
        internal bool isSpeedBased, isIndependentUpdate, active = true;
        internal TweenCallback onUpdate, onComplete;
        bool started;
        float position;
        int completedLoops;

        internal abstract void Startup();
        internal abstract float Distance();
        internal abstract void Apply(float eased);

        // Advances the tween by dt seconds; false once it has completed.
        internal bool Step(float dt)
        {
            if (!started)
            {
                started = true;
                Startup();
                if (isSpeedBased)
                {
                    duration = duration > 0 ? Distance() / duration : 0;
                }
            }
            position += dt;
            while (duration <= 0 || position >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= Math.Max(loops, 1))
                {
                    Apply(loopType == LoopType.Yoyo && completedLoops % 2 == 0 ? 0 : 1);
                    onUpdate?.Invoke();
                    onComplete?.Invoke();
                    return false;
                }
                if (duration <= 0)
                {
                    Apply(1);
                    onUpdate?.Invoke();
                    return true;
                }
                position -= duration;
            }
            float f = position / duration;
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
            {
                f = 1 - f;
            }
            Apply(Evaluate(easeType, f));
            onUpdate?.Invoke();
            return true;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0 || t >= 1)
            {
                return t <= 0 ? 0 : 1;
            }
            switch (ease)
            {
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutElastic: return Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
                default: return t;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            t.isSpeedBased = true;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t)
        {
            t.active = false;
            DOTween.tweens.Remove(t);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public TPlugOptions plugOptions;
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly T2 endValue;
        readonly Func<T1, T2, float, T1> lerp;
        T1 startValue;

        internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float eased)
        {
            setter(lerp(startValue, endValue, eased));
        }

        /// <summary>
        /// An int tween has no case here, so it counts as distance 1. With SetSpeedBased it then
        /// lasts 1/speed seconds, however far the value goes. DOTween's int tweens measure the
        /// change instead.
        /// </summary>
        internal override float Distance()
        {
            if (startValue is Vector3 a && endValue is Vector3 b)
            {
                return Vector3.Distance(a, b);
            }
            if (startValue is float x && endValue is float y)
            {
                return Math.Abs(y - x);
            }
            if (startValue is Vector3 s && endValue is Path p)
            {
                return p.Length(s, plugOptions is PathOptions o && o.isClosedPath);
            }
            return 1;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
        public bool isClosedPath;
    }

    internal struct NoOptions
    {
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    // Waypoints walked in straight segments at even speed from the start position (CatmullRom too).
    public class Path
    {
        readonly Vector3[] wps;

        internal Path(Vector3[] wps)
        {
            this.wps = (Vector3[])wps.Clone();
        }

        List<Vector3> Points(Vector3 start, bool closed)
        {
            var points = new List<Vector3> { start };
            points.AddRange(wps);
            if (closed)
            {
                points.Add(start);
            }
            return points;
        }

        internal float Length(Vector3 start, bool closed)
        {
            var points = Points(start, closed);
            float length = 0;
            for (int i = 1; i < points.Count; i++)
            {
                length += Vector3.Distance(points[i - 1], points[i]);
            }
            return length;
        }

        internal Vector3 Point(Vector3 start, bool closed, float f)
        {
            var points = Points(start, closed);
            if (f >= 1)
            {
                return points[points.Count - 1];
            }
            float left = Length(start, closed) * f;
            for (int i = 1; i < points.Count; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (segment > 0 && left <= segment)
                {
                    return Vector3.LerpUnclamped(points[i - 1], points[i], left / segment);
                }
                left -= segment;
            }
            return points[points.Count - 1];
        }
    }
}
