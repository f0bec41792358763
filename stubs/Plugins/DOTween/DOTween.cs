// Stand-in for DOTween (DG.Tweening): Init, To, ToAlpha and the enums; a hidden "[DOTween]" object steps the tweens each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum TweenType { Tweener }
    public enum Ease { Linear, InOutSine, OutQuad, OutCubic, InQuart, OutElastic }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public class DOTween : IDOTweenInit
    {
        static readonly DOTween instance = new DOTween();
        static DOTweenComponent runner;
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Ease defaultEaseType = Ease.OutQuad;

        DOTween()
        {
        }

        public static IDOTweenInit Init()
        {
            Runner();
            return instance;
        }

        /// <summary>
        /// The capacities are ignored here and the same object is returned unchanged, while DOTween
        /// uses them to size its pools of tweeners and sequences.
        /// </summary>
        public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            return this;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, NoOptions>(null, getter, setter, endValue, duration, Lerp));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int, int, NoOptions>(null, getter, setter, endValue, duration,
                (a, b, f) => (int)Math.Round(a + (b - a) * (double)f)));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, NoOptions>(null, getter, setter, endValue, duration, Vector3.LerpUnclamped));
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<Color, float, NoOptions>(null, getter, setter, endValue, duration, LerpAlpha));
        }

        internal static float Lerp(float a, float b, float f)
        {
            return a + (b - a) * f;
        }

        internal static Color LerpAlpha(Color a, float b, float f)
        {
            return new Color(a.r, a.g, a.b, Lerp(a.a, b, f));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Runner();
            tweens.Add(tween);
            return tween;
        }

        static void Runner()
        {
            if (runner != null)
            {
                return;
            }
            // A destroyed runner means the engine was reset: its tweens went with it.
            tweens.Clear();
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenComponent>();
        }
    }
}

namespace DG.Tweening.Core
{
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (var t in DOTween.tweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                bool alive = false;
                if (!(t.target is UnityEngine.Object o && o == null))
                {
                    try
                    {
                        alive = t.Step(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                if (!alive)
                {
                    t.Kill();
                }
            }
        }
    }
}
