// Replacement for DOTween (namespace DG.Tweening): our own small replacement written from the
// callers in src/. transform.DORotate(euler, duration, RotateMode.LocalAxisAdd) turns the transform
// by euler (about its local axes, added to its rotation when the call is made) over duration
// seconds with DOTween's default ease (OutQuad: the one caller's Ease field is never set); a
// TweenDriver component on the object runs its tweens in Update.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset = 0,
    }

    public enum RotateMode
    {
        LocalAxisAdd = 3,
    }

    public class Tweener
    {
        internal Quaternion startRotation;
        internal Vector3 endValue;
        internal float duration;
        internal float elapsed;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Tweener tweener = new Tweener();
            tweener.startRotation = target.localRotation;
            tweener.endValue = endValue;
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
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            return t;
        }
    }

    /// <summary>
    /// Runs the tweens started on its object's transform, each frame, until they end.
    /// </summary>
    public class TweenDriver : MonoBehaviour
    {
        internal List<Tweener> tweens = new List<Tweener>();

        protected void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                float t = tween.duration > 0f ? Mathf.Clamp01(tween.elapsed / tween.duration) : 1f;
                transform.localRotation = tween.startRotation * Quaternion.Euler(tween.endValue * (t * (2f - t)));
                if (t >= 1f)
                    tweens.Remove(tween);
            }
        }
    }
}
