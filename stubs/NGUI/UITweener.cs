// Replacement for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenScale, UIPlayTween):
// our own small replacement written from the callers in src/. An enabled tweener moves its value
// from `from` to `to` over `duration` seconds in Update (Once: then it disables itself; PingPong:
// back and forth until disabled). Begin(go, duration, value) tweens go from its current value.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;

    private float mFactor = 0f;
    private bool mForward = true;

    protected void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor += mForward ? step : -step;
        bool finished = false;
        if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mForward = false; }
            if (mFactor < 0f) { mFactor = -mFactor; mForward = true; }
            mFactor = Mathf.Clamp01(mFactor);
        }
        else if (mFactor >= 1f || mFactor <= 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            finished = true;
        }
        OnUpdate(mFactor);
        if (finished)
            enabled = false;
    }

    /// <summary>
    /// Plays towards `to` (forward) or back towards `from`, from where the tween is now.
    /// </summary>
    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    protected abstract void OnUpdate(float factor);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        tween.style = Style.Once;
        tween.duration = duration;
        tween.mFactor = 0f;
        tween.mForward = true;
        tween.enabled = true;
        return tween;
    }

    protected void FinishAtOnce()
    {
        mFactor = 1f;
        OnUpdate(1f);
        enabled = false;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = from + (to - from) * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = tween.value;
        tween.to = pos;
        if (duration <= 0f)
            tween.FinishAtOnce();
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = from + (to - from) * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = tween.value;
        tween.to = scale;
        if (duration <= 0f)
            tween.FinishAtOnce();
        return tween;
    }
}

/// <summary>
/// Tweens the alpha of the UIRect (widget or panel) on its object.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
                rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        if (duration <= 0f)
            tween.FinishAtOnce();
        return tween;
    }
}

/// <summary>
/// Plays the tweeners on its own object (no scene sets a tween target, group or click).
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public void Play(bool forward)
    {
        foreach (UITweener tween in GetComponents<UITweener>())
            tween.Play(forward);
    }
}
