/*
 * Drives an exchange window. On Start, each UIMartItem is bound to the entry at the same index of
 * GameCenter.GD.martItemInfoes, and the two torpedo labels show each item's name and owned count.
 * ShowConnectView remembers the chosen MartItemInfo and opens a blank contact form, and
 * CorrectInput gates the confirm button while the user types. ConfirmItem then sends the stored
 * item and field values to GameCenter.onUserMarketExchange, and UpdateItems re-checks every item
 * and refreshes the counts.
 */
using UnityEngine;

public class WindowMart : MonoBehaviour {

	public GameObject connectHolder;			// 填写，确认界面

	public UIButton buttonConfirm;				// 填写，确认按钮
	public UIMartItem[] items;					// 兑换界面物品

	public UIInput nameInput;					// 信息填写
	public UIInput phoneInput;					// 信息填写
	public UIInput qqInput;						// 信息填写
	public UIInput cardInput;					// 信息填写

	public UILabel torpedo05Label;				// 当前炸弹显示
	public UILabel torpedo06Label;				// 当前炸弹显示

	/// <summary>
	/// Set only by ShowConnectView, and ConfirmItem sends whatever it holds, so ShowConnectView
	/// must run first.
	/// </summary>
	private MartItemInfo nowInfo;				// 现在设定的目标


	void Start () {

		for (int i = 0; i < items.Length; i ++) {
			items[i].SetMartItemInfo(GameCenter.GD.martItemInfoes[i]);
		}

		UpdateCurBomb();
	}
	
	public void CorrectInput() {
		// The button is enabled only when name and qqInput are non-empty, phone has at least 9
		// characters and card has exactly 18; for example, a 17-character card keeps it disabled.
		buttonConfirm.isEnabled = (nameInput.value.Length > 0 && phoneInput.value.Length > 8
			&& qqInput.value.Length > 0 && cardInput.value.Length == 18) ? true : false;
	}

	public void ShowConnectView(MartItemInfo info) {

		nowInfo = info;
		// Disabled up front because the fields are cleared below, and empty fields would fail
		// CorrectInput anyway.
		buttonConfirm.isEnabled = false;

		nameInput.value = string.Empty;
		phoneInput.value = string.Empty;
		qqInput.value = string.Empty;
		cardInput.value = string.Empty;

		connectHolder.SetActive(true);

	}

	public void CloseConnectView() {

		connectHolder.SetActive(false);
	}

	public void ConfirmItem() {

		GameCenter.WINDOW.LoadingStart();
		GameCenter.onUserMarketExchange(nowInfo, nameInput.value, phoneInput.value, qqInput.value, cardInput.value);
		connectHolder.SetActive(false);
	}

	public void UpdateItems() {

		for (int i = 0; i < items.Length; i ++) {
			items[i].CheckItemCanConfirm();
		}

		UpdateCurBomb();
	}

	public void UpdateCurBomb() {
		
		torpedo05Label.text = GameCenter.GD.GetItemInfo("TORPEDO_5").name
			+ "x" + GameCenter.NowUser.GetItemCount("TORPEDO_5");
		
		torpedo06Label.text = GameCenter.GD.GetItemInfo("TORPEDO_6").name
			+ "x" + GameCenter.NowUser.GetItemCount("TORPEDO_6");
	}

}
