// Stand-in for DOTween's shortcuts: Transform moves, scale, rotation, path, shake, DOKill; uGUI Text fade and typing.
using System;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, () => target.position, x => target.position = x, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, false, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, false, 1, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, () => target.localScale, x => target.localScale = x, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, Vector3.one * endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Axis(target, true, 0, endValue, duration, false);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // Fast: the shorter way round, as a normalised lerp of the rotations.
            return DOTween.Add(new TweenerCore<Quaternion, Vector3, NoOptions>(target, () => target.rotation, x => target.rotation = x,
                endValue, duration, (a, b, f) => f >= 1 ? Quaternion.Euler(b) : Quaternion.Lerp(a, Quaternion.Euler(b), f)));
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            TweenerCore<Vector3, Path, PathOptions> t = null;
            t = new TweenerCore<Vector3, Path, PathOptions>(target, () => target.position, x => target.position = x,
                new Path(path), duration, (start, p, f) => p.Point(start, t.plugOptions.isClosedPath, f));
            return DOTween.Add(t);
        }

        /// <summary>
        /// The randomness argument is ignored, and every axis moves by the same amount in step.
        /// DOTween instead shakes along randomised directions.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90)
        {
            // A dying wobble of the whole scale that ends on the start scale.
            return DOTween.Add(new TweenerCore<Vector3, Vector3, NoOptions>(target, () => target.localScale, x => target.localScale = x,
                Vector3.zero, duration, (a, b, f) => a + Vector3.one * (strength * (1 - f) * Mathf.Sin(f * vibrato * Mathf.PI))))
                .SetEase(Ease.Linear);
        }

        public static int DOKill(this Component target)
        {
            int killed = 0;
            foreach (var t in DOTween.tweens.ToArray())
            {
                if (ReferenceEquals(t.target, target))
                {
                    t.Kill();
                    killed++;
                }
            }
            return killed;
        }

        static Tweener Move(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, NoOptions>(target, getter, setter, endValue, duration, (a, b, f) =>
            {
                var v = Vector3.LerpUnclamped(a, b, f);
                return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
            }));
        }

        // One axis of localPosition or localScale; the other axes stay as they are.
        static Tweener Axis(Transform target, bool scale, int axis, float endValue, float duration, bool snapping)
        {
            return DOTween.Add(new TweenerCore<float, float, NoOptions>(target,
                () => (scale ? target.localScale : target.localPosition)[axis],
                x =>
                {
                    var v = scale ? target.localScale : target.localPosition;
                    v[axis] = snapping ? Mathf.Round(x) : x;
                    if (scale)
                    {
                        target.localScale = v;
                    }
                    else
                    {
                        target.localPosition = v;
                    }
                },
                endValue, duration, DOTween.Lerp));
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Color, float, NoOptions>(target, () => target.color, x => target.color = x,
                endValue, duration, DOTween.LerpAlpha));
        }

        public static Tweener DOText(this Text target, string endValue, float duration, bool rich = true)
        {
            return DOTween.Add(new TweenerCore<string, string, NoOptions>(target, () => target.text, x => target.text = x,
                endValue, duration, (a, b, f) => Typed(b, f, rich)));
        }

        // The first fraction f of the characters; with rich, tags are kept whole and not counted.
        static string Typed(string text, float f, bool rich)
        {
            int total = rich ? Regex.Replace(text, "<[^>]*>", "").Length : text.Length;
            int shown = (int)Math.Round(total * Mathf.Clamp01(f));
            var typed = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                int close = rich && text[i] == '<' ? text.IndexOf('>', i) : -1;
                if (close > i)
                {
                    typed.Append(text, i, close - i + 1);
                    i = close;
                }
                else if (shown > 0)
                {
                    typed.Append(text[i]);
                    shown--;
                }
            }
            return typed.ToString();
        }
    }
}
