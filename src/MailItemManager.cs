/*
 * Feeds an NGUI wrap-content list with mail entries, turning each reused row's position into an
 * entry index. SetMailInfo stores the mails, sets the scroll bound and hides the list when it is
 * empty. RefreshAllChildren refills every row and, when asked, springs the panel toward the end of
 * the list.
 */
using System;
using UnityEngine;

public class MailItemManager : UIWrapContent
{
  public MailInfo[] mainInfos;
  /// <summary>
  /// Passed unchanged to every row's UpdateItem.
  /// </summary>
  public int selectIndex = 1;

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

  public void SetMailInfo(MailInfo[] _infos)
  {
    this.mainInfos = _infos;
    this.minIndex = -(this.mainInfos.Length - 1);
    this.gameObject.SetActive(this.mainInfos.Length != 0);
  }

  protected override void UpdateItem(Transform item, int index)
  {
    if (this.onInitializeItem == null)
      return;
    int realIndex = this.mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / (float) this.itemSize) : Mathf.RoundToInt(item.localPosition.x / (float) this.itemSize);
    this.onInitializeItem(item.gameObject, index, realIndex);
  }

  /// <summary>
  /// Rows are not range-checked here, so Abs(realIndex) must stay below mainInfos.Length.
  /// </summary>
  public void InitItem(GameObject go, int index, int realIndex)
  {
    UIMailItem item = go.GetComponentInChildren<UIMailItem>();
    MailInfo info = this.mainInfos[Mathf.Abs(realIndex)];
    item.UpdateItem(go, index, realIndex, info, this.selectIndex);
  }

  public void RefreshAllChildren(bool delInEnd = false)
  {
    int index = 0;
    for (int count = this.mChildren.Count; index < count; ++index)
      this.UpdateItem(this.mChildren[index], index);
    if (!delInEnd)
      return;
    SpringPanel spring = this.mScroll.GetComponent<SpringPanel>();
    if (spring == null)
      spring = this.mScroll.gameObject.AddComponent<SpringPanel>();
    // Spring target y: with exactly 5 mails (minIndex -4) it is 48, otherwise 160 plus one
    // itemSize per mail beyond 5; for example 7 mails with itemSize 100 give 160 + 2 * 100 = 360.
    spring.target = new Vector3(0.0f, this.minIndex == -4 ? 48 : 160 + (Mathf.Abs(this.minIndex) - 4) * this.itemSize, 0.0f);
    spring.enabled = true;
  }
}
