/*
 * Feeds leaderboard entries into an NGUI wrap-content list that recycles a fixed set of child rows
 * while scrolling. SetTopBoardInfo stores the entries and sets the scroll bound. As rows move, the
 * base class calls UpdateItem, which derives each row's data index from its local position and
 * passes it to InitItem. InitItem hands that entry and its reward to the row's UIRankingItem, and
 * RefreshAllChildren reruns this for every child after the data changes.
 */
using UnityEngine;

/// <summary>
/// 排行榜manager
/// </summary>
public class RankingItemManager : UIWrapContent
{

    public TopBoardInfo[] infos;
	public TopBoardDayType type;
	public TopRewardInfo  rewardInfo;
	/// <summary>
	/// 初始化
	/// </summary>
	protected override void Start(){
		// 初始化该挂载的这个类的Item方法
		onInitializeItem = InitItem;
		// 设置滚动方向，参数是UIPanel 需要滚动的方向
		SortBasedOnScrollMovement();
		// 把子物体布局好
		WrapContent();
		// 滚动UIScrollView的裁剪区域移动时回调OnMove
		if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		// 设置需要根据mPanel位置修正UI，触发UIScrollView回调
		mFirstTime = false;
	}

    // Update is called once per frame
    void Update()
    {
	    
    }

	public void SetTopBoardInfo(TopBoardInfo[] _infos){
		this.infos = _infos;
		// Row positions run from 0 down to -(Length-1), so 10 entries give minIndex -9. An empty
		// array gives 1, but the list is then hidden on the next line.
		minIndex = -(this.infos.Length - 1);
		this.gameObject.SetActive ((this.infos.Length == 0) ? false : true);
	}

	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// A row at y = -240 with itemSize 80 rounds to -3, and InitItem reads entry 3 from it.
			int  realIndex = 	mScroll.movement == UIScrollView.Movement.Vertical ?
				Mathf.RoundToInt(item.localPosition.y / itemSize) :
				Mathf.RoundToInt(item.localPosition.x / itemSize) ;

			onInitializeItem(item.gameObject, index, realIndex); // 执行挂载类的InitItem方法
		}
	}

	/// <summary>
	/// 先调整好位置 --> 然后调用初始化样式和数据
	/// </summary>
	public void InitItem(GameObject go, int index, int realIndex)
	{
		UIRankingItem item = go.GetComponentInChildren<UIRankingItem>();  //设置数据和样式
		// Abs turns the non-positive position index into the array index.
		TopBoardInfo info = infos[Mathf.Abs(realIndex)];
		// The reward is looked up by the entry's own index field, not by the row's position.
		item.UpdateItem(go, index, realIndex, info ,this.rewardInfo.getRewardInfo(info.index));
	}

	/// <summary>
	/// 刷新列表数据
	/// </summary>
	/// <param name="delInEnd"></param>
	public void RefreshAllChildren(bool delInEnd = false)
	{
		// Redraws every pooled row in place, which is needed after SetTopBoardInfo because rows
		// already laid out keep their old data.
		for (int i = 0, imax = mChildren.Count; i < imax; i++)
		{
			Transform item = mChildren[i];
			UpdateItem(item, i);
		}
	}
	
}
