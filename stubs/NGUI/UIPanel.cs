// Replacement for NGUI's UIPanel, UIScrollView and SpringPanel: our own small replacement written
// from the callers in src/. A panel shows the region baseClipRegion (centre x,y, size z,w, in its
// own space) moved by clipOffset; moving clipOffset raises onClipMove. A scroll view is dragged by
// MoveRelative (the panel object moves, the clip offset moves the other way).
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

    private float mAlpha = 1f;
    private Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y)
                return;
            mClipOffset = value;
            if (onClipMove != null)
                onClipMove(this);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;

    /// <summary>
    /// Drags the content by relative (the host's scroll): the panel object moves by it and the
    /// clip offset by its opposite, so the view stays put and the content moves.
    /// </summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        UIPanel panel = GetComponent<UIPanel>();
        panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
    }
}

/// <summary>
/// While enabled, eases the panel object's local position to target (moving the clip offset
/// with it, as a drag does), then disables itself.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    protected void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.0001f;
        if (done)
            after = target;
        UIScrollView scroll = GetComponent<UIScrollView>();
        if (scroll != null)
            scroll.MoveRelative(after - before);
        else
            transform.localPosition = after;
        if (done)
            enabled = false;
    }
}
