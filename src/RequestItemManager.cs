using UnityEngine;

/// <summary>
/// 好友请求ITEM
/// </summary>
public class RequestItemManager : UIWrapContent
{

    public RequestInfo[] infos;
	// Use this for initialization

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

	public void SetRequestInfos(RequestInfo[] _infos){
		this.infos = _infos;
		// Three requests allow real indexes 0, -1 and -2.
		minIndex = -(this.infos.Length - 1);
		// Hidden when there are no pending requests.
		this.gameObject.SetActive ((this.infos.Length == 0) ? false : true);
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
		// A row past the last request (the list shrank while scrolled down) is hidden; the others are shown.
		go.SetActive(Mathf.Abs(realIndex) < infos.Length);
		if (!go.activeSelf) return;
		UIFriendItem item = go.GetComponentInChildren<UIFriendItem>();  //设置数据和样式
		// Abs turns the row's non-positive real index into an array index within infos.
		RequestInfo info = infos[Mathf.Abs(realIndex)];
		item.UpdateItem(go, index, realIndex, info);
	}

	/// <summary>
	/// 刷新列表数据
	/// </summary>
	/// <param name="delInEnd"></param>
	public void RefreshAllChildren(bool delInEnd = false)
	{
		// Rebinds each existing child without changing the layout.
		for (int i = 0, imax = mChildren.Count; i < imax; i++)
		{
			Transform item = mChildren[i];
			UpdateItem(item, i);
		}
	}
	
}
