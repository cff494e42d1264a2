/*
 * Drives the lobby screen. Start registers this instance as GameCenter.UILOBBY, fills the player
 * header, and picks which scene tiles and unbind-authorization buttons to offer from gun value,
 * branch and fork settings. It also polls the notification badges every two seconds. Update scales
 * the three scene tiles by their horizontal distance from the centre. The other methods are button
 * handlers that open and close panels and pass requests to GameCenter, wrapping slow ones in
 * WINDOW.LoadingStart and LoadingEnd. The QR scan flow keeps the scanned text in nowQRscanData
 * until the confirm box fires scanCodeAction, so Start must run before a scan result arrives.
 */
using UnityEngine;
using System.Collections;

public class UILobby : MonoBehaviour {
	public UILabel userNameLabel ;							//玩家昵称
	public UISprite userIcon ;								//玩家头像
	public UIProgressBar userExpProgress ;					//玩家经验条
	public UILabel userLvLabel;								//玩家等级
	public UISprite vipTag ;								//玩家VIP标签
	public UILabel coinLabel ;								//玩家金钱（红洗）
	public UILabel diamondLabel ;							//玩家金钱（蓝钻）


	//=========首页面的东西
	
	public UIPanel scenePanel ;								//场景选择面板面板
	/// <summary>
	/// Update and CheckLayout both index slots 0 to 2, so all three entries must be assigned.
	/// </summary>
	public UIScene[] scenes = new UIScene[3]; 				//3个场景选择列表
	public GameObject firstPayButton;						//首次充值按钮
	public GameObject firstPayView;							//首次充值面板
	public GameObject firstPayHolder;						//首次充值面板
	
	public GameObject notifyNewMail;
	public GameObject notifyNewEvent;
	public GameObject notifyHasTorpedo;						//有无礼包
	public GameObject notifyBatteryUpgrade;					//有无点击升级
	
	//============状元专场
		
	public GameObject masterSceneHolder;					//状元专场场景选择底板
	public UIButton buttonMaster0;							//状元专场I
	public UIButton buttonMaster1;							//状元专场I	
	public UIButton buttonMaster2;							//状元专场II

	
	public GameObject exchangeHolder; 						//兑换面板
	public UIInput exchangeInput;							//兑换面板	的输入框
	public UIButton exchangeButton;							//兑换面板	的确认按钮
	
	//============取消授权段
	public GameObject cancelSollarenAuth; 					//取消授权面板
	public GameObject cancelOriginalAuth;
	public GameObject cancelForkAuth;
	public UIButton buttonCancelAuthQQ;
	public UIButton buttonCancelAuthWX;
	public UIButton buttonCancelAuthYHQQ;
	public UIButton buttonCancelAuthWB;
	

	public WindowTurntable turnTable ;						//幸运转盘
	public UIButton buttonDailyDial;
	
	public UIGetItemControl getItemControl ;				//幸运得到道具面板

	/// <summary>
	/// Scratch value for Update. It holds the world X of the tile being scaled and carries nothing
	/// from one frame to the next.
	/// </summary>
	private float offsetX;									//相对偏移地址
	
	public QRCodeScan codeScan;					//扫描二维码
	/// <summary>
	/// QRcodeFinishResult writes this before the confirm box opens, and the confirm callback reads
	/// it later.
	/// </summary>
	private string nowQRscanData;					//扫描结果存档
	/// <summary>
	/// Start assigns this, and QRcodeFinishResult passes it as the confirm action of the scan
	/// alert.
	/// </summary>
	private AlertWindowOnActionDelegate scanCodeAction;		//扫描效果的回调
	
	//====================================

	//开始时运行
	void Start () {
		AsyncImageDownload.CreateSingleton() ;
		SoundManager.getInstance().PlayLobbyBGM();
		// Registered before the rest of the setup so that GameCenter can reach this lobby
		// instance.
		GameCenter.UILOBBY = this;
		SetUserInfo(GameCenter.NowUser);
		CheckLayout();
		
		//封装设置首次充值隐藏
		if( GameCenter.NowUser.finishFirstCharge ){
			HideFirstCharge () ;
		}
		
		//初始化点击mask关闭
		UIEventListener.Get(masterSceneHolder).onClick = CloseMasterScene ;
		
		//显示解绑按钮段。
		if(GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren){
			// On the Sollaren branch its own unbind panel is shown. The Weibo and QQ buttons are
			// enabled only when the matching authorization is stored.
			cancelSollarenAuth.SetActive(true);
			buttonCancelAuthWB.isEnabled = GameCenter.IsStoredWeiboAuth;
			buttonCancelAuthYHQQ.isEnabled = GameCenter.IsStoredQQAuth;
			
		}
		else{
			// On other branches, a non-original fork shows the fork panel, with its visibility and
			// label taken from NowForkInfo. The original version shows the QQ/WeChat panel
			// instead.
			if(!GameCenter.IsNowFork(ForkIdentifier.OriginalVersion)){
				cancelForkAuth.SetActive(GameCenter.NowForkInfo.isShowingResetAuth);
				cancelForkAuth.GetComponentInChildren<UILabel>().text = GameCenter.NowForkInfo.resetAuthText;
			}
			else{
				cancelOriginalAuth.SetActive(true);
				
				buttonCancelAuthQQ.isEnabled = GameCenter.IsStoredQQAuth;
				buttonCancelAuthWX.isEnabled = GameCenter.IsStoredWechatAuth;
			}
		}
		
		// This runs for every branch, Sollaren included, so the QQ and WeChat unbind buttons stay
		// hidden whenever the fork is not the original version.
		if(!GameCenter.IsNowFork(ForkIdentifier.OriginalVersion)){
			buttonCancelAuthQQ.gameObject.SetActive(false);
			buttonCancelAuthWX.gameObject.SetActive(false);
		}
		
		scanCodeAction = onEvroTixUserScanForLoginPc;
		
		// The first check runs at once and then repeats every 2 seconds.
		InvokeRepeating("checkNotifySign", 0, 2f);
	}

	//unity Update
	void Update () {
		// Scale falls linearly from 1 at X = 0 to 0.6 at |X| = 0.95, because 0.42105263 × 0.95 =
		// 0.4. Beyond that it is held at 0.6. For example, X = 0.5 gives 1 − 0.2105 ≈ 0.79, and X
		// = −0.5 gives the same result through the mirrored branch.
		for(int i= 0; i < 3 ; i++){
			offsetX = scenes[i].transform.position.x ;
			if(offsetX <= -0.95f || offsetX >= 0.95f){
				scenes[i].transform.localScale = Vector3.one * 0.6f ;
			}
			else if(offsetX >= 0f && offsetX < 0.95f ){
				scenes[i].transform.localScale = Vector3.one * (1 - 0.42105263f * offsetX);
			}
			else if(offsetX <= 0f && offsetX > -0.95f){
				scenes[i].transform.localScale = Vector3.one * (1 + 0.42105263f * offsetX);
			}
		}
	}
	
	//检测通知标签
	private void checkNotifySign(){
		// Each badge only mirrors its flag in GameCenter.NowUserNotifySign; this method never
		// changes the flags.
		notifyNewMail.SetActive(GameCenter.NowUserNotifySign.notifyNewMail);
		notifyHasTorpedo.SetActive(GameCenter.NowUserNotifySign.notifyHasTorpedo);
		notifyBatteryUpgrade.SetActive(GameCenter.NowUserNotifySign.notifyBatteryUpgrade);
		notifyNewEvent.SetActive(GameCenter.NowUserNotifySign.notifyEventIsReady);
	}
	


	//将用户信息显示
	public void SetUserInfo(UserData user){
		userNameLabel.text = user.userNickname ;
		userLvLabel.text = user.level.ToString();
		//计算经验条
		float exp = user.exp;
		// The bar fill is the fraction of the level's maximum experience, so 50 out of 200 gives
		// 0.25.
		float maxExp = GameCenter.GetLevelMaxExp(user.level);	
		userExpProgress.value = exp / maxExp;
		//VIP等级
		vipTag.spriteName = "VIP" + user.vipLevel.ToString() ;
		//用户头像
		userIcon.spriteName = "head-0"+(user.userAvatorId+1).ToString();

		coinLabel.text = user.coin.ToString();
		diamondLabel.text = user.diamond.ToString();
	}

	//检查首页布局
	public void CheckLayout(){
		// Reaching the PVEMiddle minimum gun value turns tile 0 into the PVPGrandPrize entry and
		// hides its requirement and player-count labels. Tile 1 then turns white, and tile 2 turns
		// white only if the PVEPro minimum is also reached. Below PVEMiddle, tiles 1 and 2 are
		// darkened and tile 0 is left as it was.
		if(GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue ){
			scenes[0].sceneSp.spriteName = "Buttonscenes3";
			scenes[0].sceneSp.MakePixelPerfect();
			scenes[0].type = SceneDetailType.PVPGrandPrize ;
			scenes[0].needGunValueLabel.gameObject.SetActive(false);
			scenes[0].peopleNumLabel.gameObject.SetActive(false);
			
			if(GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue ){
				scenes[1].sceneSp.color = Color.white;
				scenes[2].sceneSp.color = Color.white;
			}
			else{
				scenes[1].sceneSp.color = Color.white;
				scenes[2].sceneSp.color = Color.black;
			}
		}
		else{
			for(int i=1;i< scenes.Length ; i++){
				scenes[i].sceneSp.color = Color.black;
			}
		}
		
		buttonMaster1.gameObject.SetActive(GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI);
		buttonMaster2.gameObject.SetActive(GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII);
	}


	//==============进入对局类
	//打开状元场选择
	public void ShowMasterScene(){
		// Button 0 is never disabled here, so it stays usable at any gun value.
		buttonMaster1.isEnabled = GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEMasterI).minGunValue ? true : false;
		buttonMaster2.isEnabled = GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEMasterII).minGunValue ? true : false;
		masterSceneHolder.SetActive(true);
		// ScaleFrom starts each button at one tenth of its current scale and grows it back over
		// 0.3 s.
		iTween.ScaleFrom(buttonMaster0.gameObject,iTween.Hash("scale",Vector3.one / 10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		iTween.ScaleFrom(buttonMaster1.gameObject,iTween.Hash("scale",Vector3.one / 10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		iTween.ScaleFrom(buttonMaster2.gameObject,iTween.Hash("scale",Vector3.one / 10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
	}
	//进入pro对局
	public void GotoScenePro(){
		gotoScene(SceneDetailType.PVEPro);
	}	
	//进入状元I
	public void GotoSceneMaster1(){
		gotoScene(SceneDetailType.PVEMasterI);
	}
	//进入状元II
	public void GotoSceneMaster2(){
		gotoScene(SceneDetailType.PVEMasterII);
	}
	private void gotoScene(SceneDetailType type){
		if(GameCenter.GotoGameScene(type)){
			return ;
		}
	}
	//关闭状元场选择
	public void CloseMasterScene(GameObject go){
		// Takes the clicked object only to match the click delegate Start assigns it to; the
		// argument is not used.
		masterSceneHolder.SetActive(false);
	}
	//==============进入对局类


	public void HideFirstCharge(){
		firstPayButton.SetActive(false);
	}

	private IEnumerator startForShowFirstPay(){
		yield return new WaitForSeconds(0);
		ShowFirstPayView();
	}
	
	//显示首充界面
	public void ShowFirstPayView(){
		// The check on the holder's state means repeated taps while the view is open do not
		// restart the pop-in tween.
		if(! firstPayHolder.activeSelf ){
			firstPayHolder.SetActive(true);
			firstPayView.SetActive(true);
			iTween.ScaleFrom(firstPayView,iTween.Hash("scale",Vector3.one / 10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		}
	}
	
	//关闭首充界面
	public void CloseFirstPayView(){
		firstPayView.SetActive(false);
		firstPayHolder.SetActive(false);
	}
	
	//打开兑换界面
	public void ShowExchangeView(){
		exchangeHolder.SetActive(true);
		//强制清空内容
		exchangeInput.value = string.Empty ;
		exchangeButton.isEnabled = false;
	}
	
	//关闭兑换界面
	public void CloseExchangeView(){
		exchangeHolder.SetActive(false);
	}
	
	//用户兑换奖励
	public void OnUserOpenPackage(){
		// Closing only hides the holder, so the input value read on the next line is still intact.
		CloseExchangeView();
		GameCenter.onUserOpenPackage(exchangeInput.value);
	}
	
	//验证输入兑换码是否符合范围
	public void CorrectInput(){
		exchangeButton.isEnabled = exchangeInput.value.Length > 0 ? true : false ;
	}
	
	//用户第一次充值领取奖励
	public void OnUserJoinBank(){
		GameCenter.onUserJoinBank();
	}
	
	//用户返回登录界面
	public void LoginOut(){
		GameCenter.UserOnAndroidEscapeKey();
	}
	
	//取消QQ授权
	public void CancelQQAuth(){
		// Each unbind handler disables its own button before calling GameCenter, so a second tap
		// cannot send the request again. CancelQQYHAuth calls the same CancelQQAuth but disables
		// the YHQQ button instead.
		buttonCancelAuthQQ.isEnabled = false;
		GameCenter.CancelQQAuth();
	}
	
	//取消分支QQ授权
	public void CancelQQYHAuth(){
		buttonCancelAuthYHQQ.isEnabled = false;
		GameCenter.CancelQQAuth();
	}
	
	//取消微博授权
	public void CancelWBAuth(){
		buttonCancelAuthWB.isEnabled = false;
		GameCenter.CancelWeiboAuth();
	}
	
	//取消微信授权
	public void CancelWeChatAuth(){
		buttonCancelAuthWX.isEnabled = false;
		GameCenter.CancelWeChatAuth();
	}
	
	//取消fork授权
	public void CancelForkAuth(){
		GameCenter.ResetForkAuth();
	}
	
	//用户打开幸运转盘
	public void UserOnOpenDailyDial(){
		// The turntable is initialised with onDialRoll as its roll callback before the status is
		// checked. Status 0 opens it, −1 only shows the daily dial button, and −2 or any other
		// value does nothing further.
		turnTable.InitTurnTable(GameCenter.DailyDialStatus,onDialRoll);
		switch(GameCenter.DailyDialStatus.status){
		case 0:
			turnTable.OpenTurnTable();
			break;
		case -1:
			buttonDailyDial.gameObject.SetActive(true);
			break;
		case -2:
			break;
		}
	}
	
	//转盘抽奖结果
	public void UserOnDailyDialResult(string id){
		GameCenter.WINDOW.LoadingEnd();
		turnTable.SetTurnTableResult(id);
	}
	
	//关闭转盘页面
	public void CloseDailyDialRoll(){
		GameCenter.WINDOW.LoadingEnd();
		turnTable.CloseTurnTable();
	}
	
	//水晶转盘按扭
	private void onDialRoll(){
		// Starts the loading overlay, which UserOnDailyDialResult or CloseDailyDialRoll later
		// ends.
		GameCenter.WINDOW.LoadingStart();
		GameCenter.onUserRollDailyDial();
	}

	//打开二维码
	public void OpenQRCode(){
		// Pairs with CloseQRCode, which ends the loading overlay after the scanner closes.
		GameCenter.WINDOW.LoadingStart();
		codeScan.OpenQRCode ();
	}
	
	//关闭二维码
	public void CloseQRCode(){
		codeScan.CloseQRCode ();
		GameCenter.WINDOW.LoadingEnd();
	}

	public void QRcodeFinishResult(string data) {
		// Stored before the confirm box opens, because scanCodeAction reads it only when the
		// player confirms.
		nowQRscanData = data;
		CloseQRCode ();
		GameCenter.ALERT.CreatAlertBox (GameCenter.DD.GetText ("S_ScanCodeOkToGo"),scanCodeAction,GameCenter.DD.GetText("T_NormalAlert"),"确定","取消",null);
	}

	private void onEvroTixUserScanForLoginPc(){
		GameCenter.onEvroTixUserScanForLoginPc (nowQRscanData);
	}
		
	//幸运得到道具
	public void ShowEventsGetItems(IdWithCount[] iwcs){
		getItemControl.ShowEffect(iwcs);
	}
	//关闭积分商城
	public void CloseEvents(){	
		(GameCenter.WINDOW as LobbyWindowControl).closeEvent ();
	}
	
}
