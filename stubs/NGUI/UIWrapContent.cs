// Replacement for NGUI's UIWrapContent: our own small replacement written from the callers in src/
// (the seven *ItemManager subclasses). The children of this object are laid out itemSize apart
// along the scroll view's movement (x = i*itemSize, or y = -i*itemSize); whenever the panel's clip
// moves, a child that drifts more than half the content length from the view centre is moved to
// the other end, if its new real index (position / itemSize) stays within minIndex..maxIndex (no
// limit when they are equal), and is filled again through UpdateItem -> onInitializeItem.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public int minIndex = 0;
    public int maxIndex = 0;
    public OnInitializeItem onInitializeItem;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected UIScrollView mScroll;
    protected bool mHorizontal = false;
    protected bool mFirstTime = true;
    protected List<Transform> mChildren = new List<Transform>();

    protected virtual void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (mScroll != null)
            mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        mFirstTime = false;
    }

    protected virtual void OnMove(UIPanel panel)
    {
        WrapContent();
    }

    /// <summary>
    /// Collects the children in their order along the movement (left to right, or top to bottom)
    /// and lays them out from 0.
    /// </summary>
    public void SortBasedOnScrollMovement()
    {
        if (!CacheScrollView())
            return;
        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; i++)
            mChildren.Add(mTrans.GetChild(i));
        if (mHorizontal)
            mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else
            mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        for (int i = 0; i < mChildren.Count; i++)
        {
            Transform t = mChildren[i];
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(t, i);
        }
    }

    protected bool CacheScrollView()
    {
        mTrans = transform;
        mPanel = null;
        for (Transform t = mTrans; t != null && mPanel == null; t = t.parent)
            mPanel = t.GetComponent<UIPanel>();
        mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
        if (mScroll == null)
            return false;
        mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        return true;
    }

    /// <summary>
    /// Wraps the children that left the view to the other end (as often as needed when the clip
    /// jumped far), calling UpdateItem for each moved child; on the first pass every child is
    /// filled.
    /// </summary>
    public void WrapContent()
    {
        if (mPanel == null || mChildren.Count == 0 || itemSize <= 0)
            return;
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector4 region = mPanel.baseClipRegion;
        Vector2 offset = mPanel.clipOffset;
        Vector3 centre = mTrans.InverseTransformPoint(mPanel.transform.TransformPoint(new Vector3(region.x + offset.x, region.y + offset.y, 0f)));
        for (int i = 0; i < mChildren.Count; i++)
        {
            Transform t = mChildren[i];
            bool moved = false;
            while (true)
            {
                Vector3 pos = t.localPosition;
                float distance = mHorizontal ? pos.x - centre.x : pos.y - centre.y;
                float step;
                if (distance < -extents)
                    step = extents * 2f;
                else if (distance > extents)
                    step = -extents * 2f;
                else
                    break;
                if (mHorizontal)
                    pos.x += step;
                else
                    pos.y += step;
                int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
                if (minIndex != maxIndex && (realIndex < minIndex || realIndex > maxIndex))
                    break;
                t.localPosition = pos;
                moved = true;
            }
            if (moved || mFirstTime)
                UpdateItem(t, i);
        }
    }

    protected virtual void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            int realIndex = mHorizontal ? Mathf.RoundToInt(item.localPosition.x / itemSize) : Mathf.RoundToInt(item.localPosition.y / itemSize);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }
}
