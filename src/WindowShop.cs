/*
 * Shop window whose coin, diamond, VIP and package views are chosen by toggles, with a payment
 * confirmation step. showViewType records the open view: the Show methods set it only when their
 * toggle is on and the view changes, ShowShop re-applies it after UpdateItems rebuilds the goods
 * lists from GameCenter.NowBranchSetting, and CloseShop resets everything to Idle. ShowPayment
 * stores the chosen goods in nowInfo, and the charge handlers send it to GameCenter according to
 * showViewType. UpdateVipInfo fills the VIP progress and picks the tip page that the arrow buttons
 * then cycle through.
 */
using UnityEngine;

public class WindowShop : MonoBehaviour {

	/// <summary>
	/// Besides the open view, this also decides which charge call the payment handlers make.
	/// </summary>
	public ShopViewType showViewType;
	public UILabel moneyLabel;
	public UILabel moneyTypeLabel;

	public UISprite nowVipTag;
	public UISprite nextVipTag;
	public UIProgressBar progress;
	public UILabel progressLabel;
	public GameObject tipHolder;

	public GameObject paymentHolder;
	public GameObject selectPayment;

	public UIToggle toggleCoin;
	public UIToggle toggleDiamond;
	public UIToggle toggleVip;
	public UIToggle toggleGeneral;
	public UIToggle toggleIAP;
	public GameObject buttonFinishHeePay;
	public UILabel paymentMoneyLabel;

	public GameObject[] vipTips;

	public GameObject CoinView; //金币
	public GameObject CoinIAPView; //金币-IAP 商城
	public GameObject DiamondView; //钻石
	public GameObject VipView; //VIP
	public GameObject PackageView; //礼包
	public GameObject CLPCCoinView; //PC金币

	// 之前android的接口控制
	public UIShopItem[] coinGeneralItems;
	public UIShopItem[] coinIAPItems;
	public UIShopItem[] diamondItems;

	/// <summary>
	/// Index into vipTips; the arrow handlers keep it within 0 to 8.
	/// </summary>
	private int currentVipIndex;

	/// <summary>
	/// Set by ShowPayment and read by the charge handlers, so ShowPayment must run before any of
	/// them.
	/// </summary>
	private UnionGoodsInfo nowInfo;

	void Start () {

		BranchSetting setting = GameCenter.NowBranchSetting;

		moneyTypeLabel.text = setting.currencySetting.unitName;

		UpdateVipInfo();
		
	}

	void Update () {
	
	}

	public void CloseShop() {

		// Toggles are cleared with Set(false) and the type returns to Idle, so the next Show call
		// sees a change of view.
		toggleCoin.Set(false);
		toggleDiamond.Set(false);
		toggleVip.Set(false);

		toggleGeneral.Set(false);
		toggleIAP.Set(false);

		selectPayment.SetActive(false);
		buttonFinishHeePay.SetActive(false);

		CoinView.SetActive(false);
		CoinIAPView.SetActive(false);
		DiamondView.SetActive(false);
		VipView.SetActive(false);
		PackageView.SetActive(false);

		showViewType = ShopViewType.Idle;
	}

	public void ShowCoin() {
		// Runs only when the coin toggle is on and a different view was showing; a repeated event
		// for the current view does nothing.
		if (toggleCoin.value && showViewType != ShopViewType.Coin) {

			showViewType = ShopViewType.Coin;
			selectPayment.SetActive(false);
			toggleCoin.value = true;
		}
	}

	public void ShowCoinIAP() {

		if (toggleIAP.value && showViewType != ShopViewType.CoinIAP) {

			showViewType = ShopViewType.CoinIAP;
			toggleIAP.value = true;
		}
	}

	public void ShowDiamond() {

		if (toggleDiamond.value && showViewType != ShopViewType.Diamond) {

			showViewType = ShopViewType.Diamond;
			selectPayment.SetActive(false);
			toggleDiamond.value = true;
			CoinIAPView.SetActive(false);
		}
	}

	public void ShowVip() {

		if (toggleVip.value && showViewType != ShopViewType.Vip) {

			showViewType = ShopViewType.Vip;
			toggleVip.value = true;
			CoinIAPView.SetActive(false);
			UpdateVipInfo();
		}
	}

	/// <summary>
	/// Unlike the other Show methods, this has no toggle check and changes only showViewType.
	/// </summary>
	public void ShowPackage() {

		showViewType = ShopViewType.Package;
	}

	public void UpdateItems() {

		BranchSetting setting = GameCenter.NowBranchSetting;

		moneyTypeLabel.text = setting.currencySetting.unitName;

		// Slots beyond the configured goods are hidden; for example, 6 slots with 4 diamond goods
		// show slots 0 to 3 and hide 4 and 5.
		for (int i = 0; i < diamondItems.Length; i ++) {
			if (i < setting.diamondGoodsList.Length) {

				diamondItems[i].gameObject.SetActive(true);
				diamondItems[i].UpdateItemInfo(setting.diamondGoodsList[i]);

			} else {

				diamondItems[i].gameObject.SetActive(false);
			}
		}
			
		// Coin slots are filled from androidGoodsList; coinIAPItems are not touched here.
		for (int i = 0; i < coinGeneralItems.Length; i ++) {
			if (i < setting.androidGoodsList.Length) {

				coinGeneralItems[i].gameObject.SetActive(true);
				coinGeneralItems[i].UpdateItemInfo(setting.androidGoodsList[i]);

			} else {
				coinGeneralItems[i].gameObject.SetActive(false);
			}
		}

		// Re-applies the current view after the lists change; Idle and CoinIAP match no case and
		// have no effect.
		ShowShop(showViewType);
	}

	public void ShowShop(ShopViewType type) {

		switch (type) {
		case ShopViewType.Coin:
			selectPayment.SetActive(false);
			toggleCoin.value = true;
			break;
		case ShopViewType.Diamond:
			selectPayment.SetActive(false);
			toggleDiamond.value = true;
			CoinIAPView.SetActive(false);
			break;
		case ShopViewType.Vip:
			toggleVip.value = true;
			CoinIAPView.SetActive(false);
			UpdateVipInfo();
			break;
		case ShopViewType.Package:
			break;
		}
	}

	public void UpdateVipInfo () {
		
		UserData data = GameCenter.NowUser;
		
		// The sprite name is "VIP" followed by the level, so level 3 gives "VIP3".
		nowVipTag.spriteName = "VIP" + data.vipLevel.ToString();

		if (data.vipLevel < 9) { // 最高为9级VIP

			// Reads level vipLevel + 1, so level 0 reads level 1 and level 8 reads level 9.
			VIPInfo nextVip = GameCenter.GD.GetVipInfo(data.vipLevel + 1);
			nextVipTag.spriteName = nextVip.name;
			
			// chargedMoney is the amount already charged; the label shows it
			// against the next level's requirement, converted by preRmbCount. For example, 30 of
			// 50 at a rate of 10 shows "300/500", a bar at 0.6 and 200 remaining.
			float chargedMoney = data.totalCharge;
			float vipMoney = nextVip.chargeNeed;
			
			CurrencyBranchSetting currency = GameCenter.NowBranchSetting.currencySetting;

			// 显示数值根据现在有金额的单位而不同
			progressLabel.text = (chargedMoney * currency.preRmbCount).ToString("f0") + "/" + (vipMoney * currency.preRmbCount).ToString("f0");
			progress.value = chargedMoney / vipMoney;
			moneyLabel.text = ((vipMoney - chargedMoney) * currency.preRmbCount).ToString("f0");

			// The tip shown follows the current level, so level 4 opens tip 4. At level 9 the else
			// branch uses 8, the highest index the arrows allow.
			currentVipIndex = data.vipLevel;

		} else {
			
			// 如果是最高级VIP，隐藏显示及提示
			nextVipTag.gameObject.SetActive(false);
			tipHolder.SetActive(false);
			
			// progress 显示为满
			progress.value = 1;

			// 文字显示为MAX
			progressLabel.text = "MAX";
			currentVipIndex = 8;

		}

		updateVipTip(currentVipIndex);

	}

	public void clickLeftArrow() {

		// Wraps from 0 to 8, so the arrows cycle through nine tips.
		if (currentVipIndex == 0) {
			currentVipIndex = 8;
		} else {
			currentVipIndex --;
		}

		updateVipTip(currentVipIndex);

	}

	public void clickLRightArrow() {

		if (currentVipIndex == 8) {
			currentVipIndex = 0;
		} else {
			currentVipIndex ++;
		}

		updateVipTip(currentVipIndex);

	}

	private void updateVipTip(int index) {

		for (int i = 0; i < vipTips.Length; i ++) {
			
			// Changes only the tips whose state differs, leaving just the tip at index active; an
			// index outside the array hides them all.
			if (vipTips[i].activeSelf != (i == index)) {
				vipTips[i].SetActive((i == index) ? true : false);
			}
		}

	}

	/// <summary>
	/// type is not used here; only info is kept for the charge handlers.
	/// </summary>
	public void ShowPayment(UnionGoodsInfo info, ChargeTargetType type) {

		nowInfo = info;
		paymentMoneyLabel.text = info.rmbDesc;
		paymentHolder.SetActive(true);
	}

	public void ClosePayment() {
		paymentHolder.SetActive(false);
	}
		
	// 用户点击确认购买微信支付
	public void OnUserChargeMoneyByWeChat()
	{
		ClosePayment();

		GameCenter.WINDOW.LoadingStart();
		
		// Only this path shows buttonFinishHeePay, which leads to OnUserFinishHeePay.
		buttonFinishHeePay.SetActive(true);

		// Only the Coin and Diamond views send a charge request, and the diamond call takes no
		// payment platform.
		switch (showViewType) {
			case ShopViewType.Coin:
				GameCenter.onEvroTixUserChargeUnionGoodsCoin(nowInfo, ChargePlatType.WeChat);
				break;
			case ShopViewType.Diamond:
				GameCenter.onEvroTixUserChargeUnionGoodsDiamond(nowInfo);
				break;
		}
	}
	
	// 用户点击确认购买支付宝支付
	public void OnUserChargeMoneyByAlipay()
	{
		ClosePayment();

		GameCenter.WINDOW.LoadingStart();

		switch (showViewType) {
			case ShopViewType.Coin:
				GameCenter.onEvroTixUserChargeUnionGoodsCoin(nowInfo, ChargePlatType.Ali);
				break;
			case ShopViewType.Diamond:
				GameCenter.onEvroTixUserChargeUnionGoodsDiamond(nowInfo);
				break;
		}
	}
	
	// 用户点击IAP直冲
	public void OnUserChargeMoneyByIAP()
	{
		// Only closes the dialog and starts loading; no charge call is made here.
		ClosePayment();

		GameCenter.WINDOW.LoadingStart();
	}
	
	
	/// <summary>
	/// HeePay支付用户点击按钮进入充值界面后调用，检测支付情况并查看是否完成
	/// </summary>
	public void OnEvroTixUserCheckMoney()
	{
		GameCenter.onEvroTixUserCheckMoney();
	}
	
	/// <summary>
	/// Heepay支付，PC版点卡支付方式
	/// </summary>
	public void OnEvroTixUserPCCharge()
	{
		GameCenter.onEvroTixUserPCCharge();
	}

	/// <summary>
	/// 用户完成支付
	/// </summary>
	//  Heepay没有对返回结果客户端回调，如果要检测支付情况需要客户端手动发送检测消息
	public void OnUserFinishHeePay()
	{
		buttonFinishHeePay.SetActive(false);
		// Reports a result to GameCenter.UserOnPayMoneyResult with code -6 and an empty order and
		// error text.
		GameCenter.UserOnPayMoneyResult(new AndroidTransActionResult() { payOrder = string.Empty, result = -6, errorText = string.Empty });
	}
	
}
