// Replacement for DOTween (namespace DG.Tweening): our own small replacement written from the
// callers in src/. transform.DORotate(euler, duration, RotateMode.LocalAxisAdd) turns the transform
// by euler (about its local axes, added to its rotation when the call is made) over duration
// seconds, eased by SetEase; a TweenDriver component on the object runs its tweens in Update.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset = 0,
        Linear = 1,
        OutQuad = 6,
    }

    public enum RotateMode
    {
        Fast = 0,
        LocalAxisAdd = 3,
    }

    public abstract class Tween
    {
        internal Ease ease = Ease.Unset;
        internal float duration;
        internal float elapsed;

        // Applies the tween at eased progress e; returns false when its target is gone.
        internal abstract bool Apply(float e);

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return t * (2f - t);   // Unset means the default ease, OutQuad
            }
        }
    }

    public class Tweener : Tween
    {
        internal Transform target;
        internal Quaternion startRotation;
        internal Vector3 endValue;
        internal RotateMode mode;

        internal override bool Apply(float e)
        {
            if (target == null)
                return false;
            if (mode == RotateMode.LocalAxisAdd)
                target.localRotation = startRotation * Quaternion.Euler(endValue * e);
            else
                target.rotation = Quaternion.Euler(Vector3.LerpUnclamped(startRotation.eulerAngles, endValue, e));
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener tweener = new Tweener();
            tweener.target = target;
            tweener.startRotation = mode == RotateMode.LocalAxisAdd ? target.localRotation : target.rotation;
            tweener.endValue = endValue;
            tweener.mode = mode;
            tweener.duration = duration;
            TweenDriver driver = target.GetComponent<TweenDriver>();
            if (driver == null)
                driver = target.gameObject.AddComponent<TweenDriver>();
            driver.tweens.Add(tweener);
            return tweener;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    /// <summary>
    /// Runs the tweens started on its object, each frame, until they end.
    /// </summary>
    public class TweenDriver : MonoBehaviour
    {
        internal List<Tween> tweens = new List<Tween>();

        protected void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                float t = tween.duration > 0f ? Mathf.Clamp01(tween.elapsed / tween.duration) : 1f;
                if (!tween.Apply(tween.Eased(t)) || t >= 1f)
                    tweens.Remove(tween);
            }
        }
    }
}
