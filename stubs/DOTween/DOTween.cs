// Stand-in for DOTween (not its code): a tween moves a transform to its end value over the frames
// and fires its callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, OutQuad, InQuad, OutBack }
    public delegate void TweenCallback();

    public class Tween
    {
        internal Func<float, bool> apply;
        internal float duration, elapsed;
        internal TweenCallback onComplete;
        public bool IsActive() => !done;
        internal bool done;
    }
    public class Tweener : Tween { }

    public static class TweenExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback cb) where T : Tween { t.onComplete = cb; return t; }
        /// <summary>
        /// The ease is ignored in this stub, so every tween moves linearly. DOTween shapes the
        /// motion by the ease, OutQuad when none is set.
        /// </summary>
        public static T SetEase<T>(this T t, Ease e) where T : Tween => t;
        public static T SetDelay<T>(this T t, float d) where T : Tween { t.elapsed = -d; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static GameObject driver;
        internal static Tweener Start(float duration, Func<float, bool> apply)
        {
            var t = new Tweener { duration = duration, apply = apply };
            running.Add(t);
            if (!driver) { driver = new GameObject("[DOTween]"); driver.AddComponent<Driver>(); UnityEngine.Object.DontDestroyOnLoad(driver); }
            return t;
        }
        class Driver : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in running.ToArray())
                {
                    if (t.done) { running.Remove(t); continue; }
                    t.elapsed += Time.deltaTime;
                    float k = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
                    if (t.elapsed < 0) continue;
                    if (!t.apply(k)) { t.done = true; running.Remove(t); continue; }
                    if (k >= 1) { t.done = true; running.Remove(t); t.onComplete?.Invoke(); }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in this stub. DOTween rounds the values to whole numbers when it is
        /// true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform tr, Vector3 to, float duration, bool snapping = false)
        {
            Vector3 from = tr.localPosition;
            return DOTween.Start(duration, k => { if (!tr) return false; tr.localPosition = Vector3.Lerp(from, to, k); return true; });
        }
        public static Tweener DOMove(this Transform tr, Vector3 to, float duration, bool snapping = false)
        {
            Vector3 from = tr.position;
            return DOTween.Start(duration, k => { if (!tr) return false; tr.position = Vector3.Lerp(from, to, k); return true; });
        }
    }
}
