/*
 * Fills a wrap-content list of grand PVP rank rows, giving each row a reward from the sign-up info
 * loaded at start, plus a name and a score. Names and scores come from outside through SetNameList
 * and SetScoreList.
 */
using System;
using UnityEngine;

public class PVPRankItemManager : UIWrapContent
{
  private PvpSignUpInfo info;
  private string[] nameList = new string[3];
  private int[] scoreList = new int[10];

  protected override void Start()
  {
    // The sign-up info is read once in Start, before the rows are first wrapped and filled.
    this.info = GameCenter.GD.GetPvpSignUpInfo(5);
    this.onInitializeItem = new UIWrapContent.OnInitializeItem(this.initItem);
    this.SortBasedOnScrollMovement();
    this.WrapContent();
    if (this.mScroll != null)
      this.mScroll.GetComponent<UIPanel>().onClipMove = new UIPanel.OnClippingMoved(this.OnMove);
    this.mFirstTime = false;
  }

  public void SetNameList(string[] _namelist) => this.nameList = _namelist;

  public void SetScoreList(int[] _scorelist) => this.scoreList = _scorelist;

  protected override void UpdateItem(Transform item, int index)
  {
    if (this.onInitializeItem == null)
      return;
    int realIndex = this.mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / (float) this.itemSize) : Mathf.RoundToInt(item.localPosition.x / (float) this.itemSize);
    this.onInitializeItem(item.gameObject, index, realIndex);
  }

  public void initItem(GameObject go, int index, int realIndex)
  {
    UIGrandRankItem item = go.GetComponentInChildren<UIGrandRankItem>();
    // Rewards are offset by one, so row 0 reads rewardList[1]; realIndex is used as is, with no
    // Abs.
    IdWithCount reward = this.info.rewardList[realIndex + 1];
    // Rows 0 to 2 take names from nameList; from row 3 on, the name comes from rewardIndexList at
    // the same +1 offset, so row 4 reads rewardIndexList[5].
    string name = realIndex >= 3 ? this.info.rewardIndexList[realIndex + 1] : this.nameList[realIndex];
    int score = this.scoreList[realIndex];
    item.UpdateItem(go, index, realIndex, reward, name, score);
  }
}
