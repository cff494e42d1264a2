/*
 * Shows four daily leaderboards that share one layout path. Awake tags each RankingItemManager
 * with its board type, and Start loads the reward table for that type. A toggle click records
 * viewType and asks GameCenter.onUserGetTopDayList for that board. UpdateItems then receives the
 * rows, copies the matching row set, self row, manager and scroll view into shared fields, and
 * lays them out. getRewardInfo reads from whichever manager UpdateItems last selected.
 */
using UnityEngine;
using DG.Tweening;

public class WindowRank : MonoBehaviour {

	public WindowType windowType = WindowType.TopBoardDayBox;
	public TopBoardDayType viewType = TopBoardDayType.NewUser;

	public RankingItemManager newManager;
	public RankingItemManager useManager;
	public RankingItemManager giveManager;
	public RankingItemManager coinManager;

	public UIRankingItem selfNewItem;
	public UIRankingItem selfUseItem;
	public UIRankingItem selfGiveItem;
	public UIRankingItem selfCoinItem;

	public UIScrollView newUserScrollView;
	public UIScrollView itemUseScrollView;
	public UIScrollView itemGiveScrollView;
	public UIScrollView coinScrollView;

	public UIToggle toggleNew;
	public UIToggle toggleUse;
	public UIToggle toggleGive;
	public UIToggle toggleCoin;

	public UIRankingItem[] newItems;
	public UIRankingItem[] useItems;
	public UIRankingItem[] giveItems;
	public UIRankingItem[] coinItems;

	/// <summary>
	/// Holds the rows from the last UpdateItems call, whichever board they belong to.
	/// </summary>
	public TopBoardInfo[] nowInfos;

	/// <summary>
	/// This and the next three fields are chosen on each UpdateItems call and keep pointing at the
	/// last board shown.
	/// </summary>
	private UIRankingItem[] items;
	private UIRankingItem selfItem;
	private RankingItemManager manager;
	private UIScrollView scroll;

	void Awake() {

		newManager.type = TopBoardDayType.NewUser;
		useManager.type = TopBoardDayType.ItemUseSale;
		giveManager.type = TopBoardDayType.ItemGive;
		coinManager.type = TopBoardDayType.MostCoin;

	}

	void Start() {

		newManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(newManager.type);
		useManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(useManager.type);
		giveManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(giveManager.type);
		coinManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(coinManager.type);

	}

	/// <summary>
	/// The player's own row is updated even when infos is empty. If type matches no case, the
	/// shared fields keep the previous board's values.
	/// </summary>
	public void UpdateItems(TopBoardDayType type, TopBoardInfo[] infos, TopBoardInfo self) {

		nowInfos = infos;

		switch (type) {
		case TopBoardDayType.NewUser:
			items = newItems;
			selfItem = selfNewItem;
			manager = newManager;

			scroll = newUserScrollView;

			break;

		case TopBoardDayType.ItemUseSale:
			items = useItems;
			selfItem = selfUseItem;
			manager = useManager;

			scroll = itemUseScrollView;
			break;

		case TopBoardDayType.ItemGive:
			items = giveItems;
			selfItem = selfGiveItem;
			manager = giveManager;

			scroll = itemGiveScrollView;
			break;

		case TopBoardDayType.MostCoin:
			items = coinItems;
			selfItem = selfCoinItem;
			manager = coinManager;

			scroll = coinScrollView;
			break;

		}

		// Must come after the switch, because getRewardInfo uses the manager selected there.
		selfItem.UpdateItem(self, getRewardInfo(self.index));

		if (infos.Length == 0) { // 如果没有信息返回，关闭scroll的显示

			scroll.gameObject.SetActive(false);
			return;
		} else {
			scroll.gameObject.SetActive(true);
		}

		// More than three rows are handed to the manager as a draggable list; three or fewer are
		// placed by hand below.
		if (infos.Length > 3) { // 如果大于3个的时候，需要开启拖动排序

			manager.enabled = true;
			scroll.enabled = true;

			manager.SetTopBoardInfo(infos);
			manager.RefreshAllChildren(false);

		} else {

			// Resets the scroll position and panel clip so a list dragged earlier starts from the
			// top.
			scroll.transform.localPosition = Vector3.zero;
			scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;

			manager.enabled = false;
			// Dragging stays on for exactly three rows and is off for one or two.
			scroll.enabled = (infos.Length == 3) ? true : false;


			for (int i = 0; i < items.Length; i ++) {

				// Rows stack downward one itemSize apart; with itemSize 100, for example, the
				// third row sits at y -200 with nowIndex -2. Slots past infos.Length are hidden.
				items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
				items[i].nowIndex = -i;

				if (i < infos.Length) {

					items[i].gameObject.SetActive(true);

					TopBoardInfo info = infos[i];
					items[i].UpdateItem(info, getRewardInfo(info.index));

				} else {

					items[i].gameObject.SetActive(false);

				}
			}

		}

	}

	private IdWithCount getRewardInfo(int index) {

		return manager.rewardInfo.getRewardInfo(index);

	}

	public void ClickNewUserBox() {
		// The viewType check keeps a repeated toggle event for the board already shown from
		// sending another request.
		if (toggleNew.value && viewType != TopBoardDayType.NewUser) {
			viewType = TopBoardDayType.NewUser;
			GameCenter.onUserGetTopDayList(viewType);
		}

	}

	public void ClickItemUseBox() {

		if (toggleUse.value && viewType != TopBoardDayType.ItemUseSale) {
			viewType = TopBoardDayType.ItemUseSale;
			GameCenter.onUserGetTopDayList(viewType);
		}

	}

	public void ClickItemGiveBox() {

		if (toggleGive.value && viewType != TopBoardDayType.ItemGive) {
			viewType = TopBoardDayType.ItemGive;
			GameCenter.onUserGetTopDayList(viewType);
		}

	}

	public void ClickCoinBox() {

		if (toggleCoin.value && viewType != TopBoardDayType.MostCoin) {
			viewType = TopBoardDayType.MostCoin;
			GameCenter.onUserGetTopDayList(viewType);
		}

	}
}
