using System;
using UnityEngine;

/// <summary>
/// Wrapped list of annex entries. Each visible row is filled from items by the row index that
/// UpdateItem derives from its position.
/// </summary>
public class AnnexItemManager : UIWrapContent
{
  private IdWithCount[] items = new IdWithCount[0];

  /// <summary>
  /// The callback is set before WrapContent so that the first layout pass already fills rows.
  /// Clearing mFirstTime after that pass marks the initial layout as done.
  /// </summary>
  protected override void Start()
  {
    this.onInitializeItem = new UIWrapContent.OnInitializeItem(this.initItem);
    this.SortBasedOnScrollMovement();
    this.WrapContent();
    if (this.mScroll != null)
      this.mScroll.GetComponent<UIPanel>().onClipMove = new UIPanel.OnClippingMoved(this.OnMove);
    this.mFirstTime = false;
  }

  public void SetAnnexItem(IdWithCount[] _items)
  {
    this.items = _items;
    // Rows wrap only within the items: real indexes 0 down to -(Length - 1), as in the other lists.
    this.minIndex = -(this.items.Length - 1);
  }

  protected override void UpdateItem(Transform item, int index)
  {
    if (this.onInitializeItem == null)
      return;
    // The row index is the local position divided by itemSize, rounded. For example, x = 200 with
    // itemSize 100 gives 2 (and y = -200 gives -2). initItem takes its Abs as the array index.
    int realIndex = this.mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / (float) this.itemSize) : Mathf.RoundToInt(item.localPosition.x / (float) this.itemSize);
    this.onInitializeItem(item.gameObject, index, realIndex);
  }

  public void initItem(GameObject go, int index, int realIndex)
  {
    // A row past the last item (more rows than items, or none yet) is hidden; the others are shown.
    go.SetActive(Mathf.Abs(realIndex) < this.items.Length);
    if (!go.activeSelf)
      return;
    UIAnnexItem item = go.GetComponentInChildren<UIAnnexItem>();
    item.UpdateItem(go, index, realIndex, this.items[Mathf.Abs(realIndex)]);
  }
}
