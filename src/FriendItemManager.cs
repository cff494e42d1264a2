/*
 * Feeds an NGUI wrap-content scroll list with friend entries by reusing a fixed set of child rows.
 * SetFriendInfos stores the array and bounds the scroll range. As rows move, UpdateItem turns each
 * row's position into an index, and InitItem fills that row from the matching entry.
 * RefreshAllChildren runs the same step again for every current child after the data changes.
 */
using System;
using UnityEngine;

public class FriendItemManager : UIWrapContent
{
  public FriendInfo[] infos;

  protected override void Start()
  {
    this.onInitializeItem = new UIWrapContent.OnInitializeItem(this.InitItem);
    this.SortBasedOnScrollMovement();
    this.WrapContent();
    if (this.mScroll != null)
      this.mScroll.GetComponent<UIPanel>().onClipMove = new UIPanel.OnClippingMoved(this.OnMove);
    this.mFirstTime = false;
  }

  private void Update()
  {
  }

  public void SetFriendInfos(FriendInfo[] _infos)
  {
    this.infos = _infos;
    // Real indexes run from 0 down to -(Length - 1), matching the negative row positions, so with
    // three friends minIndex is -2.
    this.minIndex = -(this.infos.Length - 1);
    // An empty array hides the whole list object instead of showing blank rows.
    this.gameObject.SetActive(this.infos.Length != 0);
  }

  protected override void UpdateItem(Transform item, int index)
  {
    if (this.onInitializeItem == null)
      return;
    int realIndex = this.mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / (float) this.itemSize) : Mathf.RoundToInt(item.localPosition.x / (float) this.itemSize);
    this.onInitializeItem(item.gameObject, index, realIndex);
  }

  public void InitItem(GameObject go, int index, int realIndex)
  {
    // A row past the last friend (the list shrank while scrolled down) is hidden; the others are shown.
    go.SetActive(Mathf.Abs(realIndex) < this.infos.Length);
    if (!go.activeSelf)
      return;
    UIFriendItem item = go.GetComponentInChildren<UIFriendItem>();
    FriendInfo info = this.infos[Mathf.Abs(realIndex)];
    item.UpdateItem(go, index, realIndex, info);
  }

  public void RefreshAllChildren(bool delInEnd = false)
  {
    int index = 0;
    // Re-fills every current child from its position, so call it after SetFriendInfos to show the
    // new data in rows that have not moved.
    for (int count = this.mChildren.Count; index < count; ++index)
      this.UpdateItem(this.mChildren[index], index);
  }
}
