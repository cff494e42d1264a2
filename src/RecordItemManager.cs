using UnityEngine;

/// <summary>
/// 系统邮件ITEM
/// </summary>
public class RecordItemManager : UIWrapContent
{

	public GiveRecorderInfo[] recordInfos;
    public int selectIndex = 1;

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

	public void SetRecordInfo(GiveRecorderInfo[] _infos){
        recordInfos = _infos;
        // Lets real indexes run from 0 down to -(Length-1), one per record.
        minIndex = -(recordInfos.Length - 1);
        // With no records the list object is turned off.
        this.gameObject.SetActive ((recordInfos.Length == 0) ? false : true);
	}

	// 设置item的index之类的数据
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// 需要给item的子物体设置上 index 和 realIndex ... 当然 index 和 realIndex 和 totalItemNums..是必须的数据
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
		UIMailItem item = go.GetComponentInChildren<UIMailItem>();  //设置数据和样式
        // Abs maps the negative real index to the record array. The same selectIndex is passed to
        // every row.
        item.UpdateRecordItem(go, index, realIndex, recordInfos[Mathf.Abs(realIndex)] ,selectIndex);
	}

	/// <summary>
	/// 刷新列表数据
	/// </summary>
	/// <param name="delInEnd"></param>
	public void RefreshAllChildren(bool delInEnd = false)
	{
		// Calls UpdateItem on each child so visible rows pick up new recordInfos.
		for (int i = 0, imax = mChildren.Count; i < imax; i++)
		{
			Transform item = mChildren[i];
			UpdateItem(item, i);
		}
	}
	
}
