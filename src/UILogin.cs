/*
 * Runs the login screen. It picks which login panel and logo placement to show from the branch and
 * fork settings, and enables buttons according to what the player has typed. It checks
 * registration and SMS-login input locally and passes valid requests to GameCenter, usually after
 * starting the loading overlay. Three phone-code flows (normal registration, fast registration and
 * SMS login) share one countdown field, reSendTime, and one coroutine routine; whichever of their
 * panels is open receives the countdown. Closing any of these panels stops all coroutines on this
 * component, resets the countdown to 300 and clears that panel's fields.
 */
using UnityEngine;
using System.Collections;

public class UILogin : MonoBehaviour {
	
	//=====================登录设定
	public UIButton buttonLogin;							//登陆按钮
	public UIButton buttonRandomLogin; 						//登陆按钮
	public UIInput accountInput; 							//帐号输入框
	public UIInput passwordInput;							//密码输入框
	public UIToggle toggleSaveInfo; 						//保存用户信息开关
	
	public UIInput accountInputReg; 						//注册帐号输入框
	public UIInput passwordInputReg;						//注册密码输入框
	public UIInput passwordInputRegRepeat;					//注册密码输入框
	public UIInput nickNameInputReg;						//注册真实姓名输入框
	public UIInput phoneInputReg;							//注册手机号输入框
	public UIInput mailInputReg;							//注册邮箱输入框
	public UIInput cardInputReg;							//身份证输入框
	public UIInput captchaInputReg;							//短信验证输入框
	
	public UIToggle toggleAgreeReg;							//主要和客户确认同意
	public UIButton buttonReg;								//确认注册
	public UIButton buttonPhoneCodeReg; 					//发送短信验证码按钮
	public UILabel buttonPhoneCodeRegLabel;					//发送短信验证码按钮
	
	public UIInput phoneInputRegFast;						//快速注册手机输入
	public UIInput captchaInputRegFast;						//快速注册手机验证输入
	public UIInput passwordInputRegFast;					//快速注册密码
	public UIInput passwordInputRegFastRepeat;				//快速注册密码
	public UIToggle toggleAgreeRegFast;						//快速注册同意
	public UIButton buttonRegFast;							//快速注册确定按钮
	public UIButton buttonPhoneCodeRegFast; 				//快速注册获取验证码
	public UILabel buttonPhoneCodeRegFastLabel;				//快速注册验证码文字
	
	public UIInput phoneInputSMS;							//手机快捷登录-输入
	public UIInput captchaInputSMS;							//手机快捷登录-密码
	public UIButton buttonPhoneCodeSMS; 					//手机快捷登录-验证码按钮
	public UILabel buttonPhoneCodeSMSLabel;					//手机快捷登录-验证码文字
	
	
	
	public GameObject loginHolderA; 						//过多这个面板为主
	public GameObject loginHolderB;
	public GameObject loginHolderC;
	public GameObject loginHolderFork;
	public GameObject loginHolderYH;
	public GameObject buttonCancelYHLogin;
	public GameObject regHolder; 							//注册页面
	public GameObject fastRegHolder;						//快速注册页面
	public GameObject smsLoginHolder;						//快速登录页面
	
	public GameObject agreementHolder;						//协议面板
	
	//=====================
	
	public UITexture logo;									//动态logo
	public GameObject randomLoginButton;					//randomLoginButton
	public GameObject normalRegButton;						//normalRegButton
	public GameObject fastRegButton;						//fastRegButton
	public UIButton weChatLoginButton;						//微信登录按钮
	public UIButton qqLoginButton;							//qq登录按钮
	
	/// <summary>
	/// Seconds left before a phone code can be resent. All three code panels share it, and it is
	/// reset to 300 whenever a countdown ends or one of those panels closes.
	/// </summary>
	private int reSendTime = 300 ;
	
	void Start () {
		GameCenter.UILOGIN = this;
		// With stored credentials the fields are prefilled and login stays enabled. Otherwise
		// login starts disabled until CorrectInput sees both fields filled.
		if( GameCenter.LocalUserInfo.isStoreUserInfo ){
			toggleSaveInfo.value = true;
			accountInput.value = GameCenter.LocalUserInfo.userName ;
			passwordInput.value = GameCenter.LocalUserInfo.userPass ;
		}
		else{
			buttonLogin.isEnabled = false;
		}
		// All three send-code buttons start disabled. CorrectInput enables each one once its phone
		// field holds 11 characters.
		buttonPhoneCodeReg.isEnabled = false;
		buttonPhoneCodeRegFast.isEnabled = false;
		buttonPhoneCodeSMS.isEnabled = false;
	}
	
	//如果输入框全部不偷空，则允许登录按钮可以点击
	public void CorrectInput(){
		// Normal registration checks only for a length of 11. Fast registration and SMS login also
		// require the text to parse as a long, so an 11-character string containing a letter
		// enables neither of those two.
		buttonLogin.isEnabled = (accountInput.value.Length == 0 || passwordInput.value.Length == 0)? false : true;
		buttonPhoneCodeReg.isEnabled = (phoneInputReg.value.Length == 11) ? true : false;
		buttonPhoneCodeRegFast.isEnabled = (phoneInputRegFast.value.Length == 11 && isNumber(phoneInputRegFast.value)) ? true : false;
		buttonPhoneCodeSMS.isEnabled = (phoneInputSMS.value.Length == 11 && isNumber(phoneInputSMS.value)) ? true : false;
	}
	
	//判断是不是数字
	private bool isNumber(string text){
		long value ;
		// The result depends only on long.TryParse, so any text it accepts counts as a number.
		if( long.TryParse(text,out value)){
			return true ;
		}
		else{
			return false ;
		}
	}
	
	//开始计时，到0的时候按钮可以执行。
	private IEnumerator startTimer(){
		// Trace from 300: the first pass drops the counter to 299 and shows "299秒". The pass at 0
		// brings it to −1, which restores the button, so the button comes back after 300
		// one-second waits.
		while(reSendTime >= 0){
			updateTimer();
			yield return new WaitForSeconds(1);
		}
	}
	
	//计时，验证码部分。
	private void updateTimer(){
		reSendTime -- ;
		// Only the first open panel, checked in the order fast registration, normal registration,
		// SMS login, gets the countdown label. The end branch calls StopAllCoroutines, which also
		// ends this coroutine, and sets the counter back to 300.
		if(fastRegHolder.activeSelf){
			if(reSendTime >= 0){
				buttonPhoneCodeRegFastLabel.text = reSendTime.ToString() + "秒";
			}
			else{
				buttonPhoneCodeRegFast.isEnabled = true ;
				buttonPhoneCodeRegFastLabel.text = "发送验证码";
				StopAllCoroutines();
				reSendTime = 300 ;
			}
		}
		else if(regHolder.activeSelf){
			if(reSendTime >= 0){
				buttonPhoneCodeRegLabel.text = reSendTime.ToString() + "秒";
			}
			else{
				buttonPhoneCodeReg.isEnabled = true ;
				buttonPhoneCodeRegLabel.text = "发送验证码";
				StopAllCoroutines();
				reSendTime = 300 ;
			}
		}
		else if(smsLoginHolder.activeSelf){
			if(reSendTime >= 0){
				buttonPhoneCodeSMSLabel.text = reSendTime.ToString() + "秒";
			}
			else{
				buttonPhoneCodeSMS.isEnabled = true ;
				buttonPhoneCodeSMSLabel.text = "发送验证码";
				StopAllCoroutines();
				reSendTime = 300 ;
			}
		}
	}
	
	//检测协议是否是同意，没有同意，则空则按钮
	public void CheckToggleAgree(){
		// Each register button follows its agreement toggle and overrides whatever enabled state
		// it had before.
		buttonReg.isEnabled = toggleAgreeReg.value ;
		buttonRegFast.isEnabled = toggleAgreeRegFast.value;
	}
	
	
	
	//============================================================获取按钮按下的信息
	public void UserLogin(){
		GameCenter.WINDOW.LoadingStart();
		// Passes the account and password fields, the EvroTix platform type and the current
		// save-info toggle.
		GameCenter.LoginUser(accountInput.value,passwordInput.value,LoginPlatType.EvroTix,toggleSaveInfo.value);
	}
	
	//发起短信快捷登录
	public void SMSLogin(){
		// The phone must be exactly 11 characters and the code exactly 6. Only then does the
		// loading overlay start, so a rejected entry leaves the screen usable.
		if(phoneInputSMS.value.Length != 11){
			registerWrongInfo("验证错误，请输正确的手机号码！");
		}
		else if(captchaInputSMS.value.Length != 6){
			registerWrongInfo("验证错误，请输入手机验证码！");
		}
		else{
			GameCenter.WINDOW.LoadingStart();
			GameCenter.LoginUserWithSMS(phoneInputSMS.value,captchaInputSMS.value);
		}
	}
	
	//发起微信登录
	public void WXLogin(){
		GameCenter.WINDOW.LoadingStart();
		GameCenter.StartWechatLogin ();
	}
	//发起QQ登录
	public void QQLogin(){
		GameCenter.WINDOW.LoadingStart();
		GameCenter.StartQQLogin();
	}
	
	//匿名登录
	public void RandomLogin(){
		GameCenter.WINDOW.LoadingStart();
		GameCenter.LoginUser();
	}
	
	//fork登录
	public void ForkLogin(){
		GameCenter.WINDOW.LoadingStart();
		GameCenter.StartForkLogin();
	}
	//匿名登录
	public void YHRandomLogin(){
		GameCenter.WINDOW.LoadingStart();
		GameCenter.StartSollaRenLogin (LoginPlatType.SollaRenVisitor);
	}
	//取消匿名登录
	public void CancelYHLogin(){
		buttonCancelYHLogin.SetActive(false);
		GameCenter.CancelSollaRenLogin();
	}
	//QQ登录
	public void YHQQLogin(){
		GameCenter.WINDOW.LoadingStart();
		// The cancel button is shown before the Sollaren request starts. CancelYHLogin hides it
		// again.
		buttonCancelYHLogin.SetActive(true);
		GameCenter.StartSollaRenLogin (LoginPlatType.SollaRenQQ);
	}
	//微博登录
	public void YHWBLogin(){
		GameCenter.WINDOW.LoadingStart();
		buttonCancelYHLogin.SetActive(true);
		GameCenter.StartSollaRenLogin (LoginPlatType.SollaRenWeibo);
	}
	
	//============================================================获取按钮按下的信息
	
	//打开与关闭登录信息，分情况使用。
	public void ShowLogin(){
		// The logo is reset to the origin and every login holder is hidden first. For a known
		// branch exactly one holder is shown again; for any other value none is.
		float logoPosY = 0f ;
		float logoScale = 1f ;
		logo.transform.localPosition = Vector3.zero ;
		loginHolderA.SetActive(false);
		loginHolderB.SetActive(false);
		loginHolderC.SetActive(false);
		loginHolderFork.SetActive(false);
		loginHolderYH.SetActive(false);
		switch(GameCenter.NowBranchSetting.type){
		case BranchIdentifier.EvroTix:
			bool isOriginal = true ;
			if(!GameCenter.IsNowFork(ForkIdentifier.OriginalVersion)){
				isOriginal = false ;
			}
			
			// The original version lays out its login options from NowLoginInterfaceSetting. With
			// both WeChat and QQ active they sit at X 300 and −300 on the row at Y −440; with only
			// one active it is centred at X 0.
			if(isOriginal){	//非分支，启用账户登录。
				LoginInterfaceSetting interfaceSetting = GameCenter.NowLoginInterfaceSetting ;
				loginHolderA.SetActive(true);
				randomLoginButton.SetActive(interfaceSetting.isActiveGuestLogin);
				normalRegButton.SetActive(interfaceSetting.isActiveNormalRegister);
				fastRegButton.SetActive(interfaceSetting.isActiveFastRegister);
				weChatLoginButton.gameObject.SetActive(interfaceSetting.isActiveWeixinLogin);
				weChatLoginButton.transform.localPosition = new Vector3(interfaceSetting.isActiveWeixinLogin && interfaceSetting.isActiveQQLogin ? 300 : 0 ,-440 ,0);
				qqLoginButton.gameObject.SetActive(interfaceSetting.isActiveQQLogin);
				qqLoginButton.transform.localPosition = new Vector3(interfaceSetting.isActiveWeixinLogin && interfaceSetting.isActiveQQLogin ? -300 : 0 ,-440 ,0);
				logoPosY = 290f ;
			}
			else{		//分支，使用分支登录	
				logoPosY = 150f ;
				loginHolderFork.SetActive(true);
			}
			// Both EvroTix cases shrink the logo to 0.9, while the other branches keep scale 1.
			logoScale = 0.9f ;
			break;
		case BranchIdentifier.SelteLor:
			loginHolderB.SetActive(true);
			logoPosY = 200f ;
			break;
		case BranchIdentifier.Torteza:
			loginHolderC.SetActive(true);
			logoPosY = 200f ;
			break;
		// Sollaren leaves logoPosY at 0, so the logo stays centred.
		case BranchIdentifier.Sollaren:	//备留登录入口
			loginHolderYH.SetActive(true);
			break;
		}
		logo.MakePixelPerfect ();
		// Both tweens run for 0.3 s from the reset position, after MakePixelPerfect has set the
		// logo to its native size.
		TweenScale.Begin(logo.gameObject,0.3f,Vector3.one * logoScale);
		TweenPosition.Begin(logo.gameObject,0.3f,new Vector3(0,logoPosY,0));
	}
	
	//打开与关闭注册页面
	public void ShowReg(){
		regHolder.SetActive(true);
	}
	
	//打开与关闭注册页面
	public void CloseReg(){
		// StopAllCoroutines ends any running countdown, including one started from another panel.
		// The send button stays disabled until CorrectInput sees an 11-character phone again.
		regHolder.SetActive(false);
		StopAllCoroutines();
		reSendTime = 300 ;
		accountInputReg.value = string.Empty ;
		passwordInputReg.value = string.Empty ;
		passwordInputRegRepeat.value = string.Empty ;
		nickNameInputReg.value = string.Empty ;
		phoneInputReg.value = string.Empty ;
		mailInputReg.value = string.Empty ;
		cardInputReg.value = string.Empty ;
		captchaInputReg.value = string.Empty ;
		
		buttonPhoneCodeReg.isEnabled = false ;
		buttonPhoneCodeRegLabel.text = "发送验证码";
	}
	
	//打开与关闭快速注册页面
	public void ShowRegFast(){
		fastRegHolder.SetActive(true);
	}
	
	//打开与关闭快速注册页面
	public void CloseRegFast(){
		fastRegHolder.SetActive(false);
		StopAllCoroutines();
		reSendTime = 300 ;
		phoneInputRegFast.value = string.Empty ;
		captchaInputRegFast.value = string.Empty ;
		passwordInputRegFast.value = string.Empty ;
		passwordInputRegFastRepeat.value = string.Empty ;
		
		buttonPhoneCodeRegFast.isEnabled = false ;
		buttonPhoneCodeRegFastLabel.text = "发送验证码";
	}
	
	//打开短信登录页面
	public void ShowSMSLogin(){
		// In the debug command-line login mode the account panel is shown next to the SMS panel,
		// and CloseSMSLogin returns early so the SMS panel stays open.
		if(GameCenter.GS.DebugSetting.IsTestCommandLineLogin){
			loginHolderA.SetActive(true);
		}
		smsLoginHolder.SetActive(true);
	}
	//关闭短信登录页面
	public void CloseSMSLogin(){
		if(GameCenter.GS.DebugSetting.IsTestCommandLineLogin){return ;}
		smsLoginHolder.SetActive(false);
		StopAllCoroutines();
		reSendTime = 300 ;
		
		phoneInputSMS.value = string.Empty;
		captchaInputSMS.value = string.Empty;
		buttonPhoneCodeSMS.isEnabled = false ;
		buttonPhoneCodeSMSLabel.text = "发送验证码";
	}
	
	//打开与关闭协议页面
	public void ShowAgreement(){
		agreementHolder.SetActive(true);
	}
	
	//打开与关闭协议页面
	public void CloseAgreement(){
		agreementHolder.SetActive(false);
	}
	//============================================================部份输入检测
	
	//注册新用户
	public void RegisterNewUser(){
		// The checks run in this order and only the first failure is reported. The email test only
		// needs "@" and "." somewhere in the text, and the ID field goes through checkCard. Only
		// when every check passes is the request sent and CloseReg called, which clears every
		// field.
		if(accountInputReg.value.Length < 4){
			registerWrongInfo("注册信息错误，账号长度不足4位！");
		}
		else if(passwordInputReg.value.Length < 6){
			registerWrongInfo("注册信息错误，密码长度不足6位！");
		}
		else if(passwordInputReg.value != passwordInputRegRepeat.value){
			registerWrongInfo("注册信息错误，新密码输入不一致！");
		}
		else if(nickNameInputReg.value.Length == 0){
			registerWrongInfo("注册信息错误，必须输入昵称！");
		}
		else if(phoneInputReg.value.Length != 11){
			registerWrongInfo("注册信息错误，请输入正确的手机号！");
		}
		else if( captchaInputReg.value.Length == 0 ){
			registerWrongInfo("注册信息错误，请输入手机验证码！");
		}
		else if(mailInputReg.value.Contains("@") == false || mailInputReg.value.Contains(".") == false){
			registerWrongInfo("注册信息错误，请输入正确的邮箱地址！");
		}
		else if(!checkCard(cardInputReg.value)){
			registerWrongInfo("注册信息错误，请输入正确的身份证号码！");
		}
		else{
			GameCenter.onEvroTixUserNormalRegister(
					accountInputReg.value
					,cardInputReg.value
					,mailInputReg.value
					,phoneInputReg.value
					,captchaInputReg.value
					,passwordInputReg.value
					,nickNameInputReg.value
			);
			
			CloseReg();
		}
	}
	
	//快速注册新用户
	public void FastRegisterNewUser(){
		// The code is checked before the password and phone, so an empty code is reported first
		// even when other fields are also wrong.
		if( captchaInputRegFast.value.Length == 0 ){
			registerWrongInfo("注册信息错误，请输入手机验证码！");
		}
		else if(passwordInputRegFast.value.Length < 6){
			registerWrongInfo("注册信息错误，密码长度不足6位！");
		}
		else if(passwordInputRegFast.value != passwordInputRegFastRepeat.value){
			registerWrongInfo("注册信息错误，新密码输入不一致！");
		}
		else if(phoneInputRegFast.value.Length != 11 ){
			registerWrongInfo("注册信息错误，请输入正确的手机号！");
		}
		else{
			GameCenter.onEvroTixUserFastRegister(
					phoneInputRegFast.value
					,captchaInputRegFast.value
					,passwordInputRegFast.value
			);
			CloseRegFast();
		}
	}
	
	//发送普通注册验证码请求
	public void onEvroTixUserSendPhoneCodeForNormalRegister(){
		// The phone length is not checked here. CorrectInput separately enables buttonPhoneCodeReg
		// only at 11 characters.
		if(accountInputReg.value.Length < 4 || mailInputReg.value.Contains("@") == false || mailInputReg.value.Contains(".") == false || !checkCard(cardInputReg.value)){
			registerWrongInfo("获取验证码错误，请正确输入账号，邮箱和身份证！");
		}
		else{
			GameCenter.onEvroTixUserSendPhoneCodeForNormalRegister(
					phoneInputReg.value,
					cardInputReg.value,
					mailInputReg.value,
					accountInputReg.value
			);
			// Here the loading overlay starts after the request call, the reverse of the other
			// send-code handlers.
			GameCenter.WINDOW.LoadingStart();
		}
	}
	
	//发送快速注册验证码请求
	public void onEvroTixUserSendPhoneCodeForFastRegister(){
		// The phone number is not checked locally here before the request is sent.
		GameCenter.WINDOW.LoadingStart();
		GameCenter.onEvroTixUserSendPhoneCodeForFastRegister(phoneInputRegFast.value);
	}
	
	//发送确认登录信息
	public void onEvroTixUserSendPhoneCodeForComfirmLogin(){
		GameCenter.WINDOW.LoadingStart();
		GameCenter.onEvroTixUserSendPhoneCodeForComfirmLogin(phoneInputSMS.value);
	}
	
	//检测信息失败的计算，并提示。
	private void registerWrongInfo(string message){
		// A failed check leaves every field as typed, so the player can correct them after the box
		// is dismissed.
		GameCenter.ALERT.CreatWarningBox(message,null,"提示","确定");  
	}
	
	//普通发送验证码结果
	public void SendPhoneCodeForNormalResult(){
		// Each result handler starts the shared countdown and disables its own send button, which
		// updateTimer enables again when the count ends.
		StartCoroutine( startTimer() ) ;
		buttonPhoneCodeReg.isEnabled = false ;
	}
	
	//快速发送验证码结果
	public void SendPhoneCodeForFastResult(){
		StartCoroutine( startTimer() ) ;
		buttonPhoneCodeRegFast.isEnabled = false ;
	}
	
	//发送验证码结果
	public void SendPhoneCodeForSMSResult(){
		StartCoroutine( startTimer() ) ;
		buttonPhoneCodeSMS.isEnabled = false ;
	}
	
	//检测身份证
	private bool checkCard(string cardNumber){
		// Accepts exactly 18 characters with no ASCII letter among the first 17; the last
		// character may be anything. For example, 17 digits followed by "X" passes, while a letter
		// anywhere in the first 17 positions fails.
		if(cardNumber.Length != 18){
			return false;
		}
		else{
			char[] cardChars = cardNumber.ToCharArray();
			for(int i =0;i<17;i++){
				if((cardChars[i] <= 'Z' && cardChars[i] >= 'A') || (cardChars[i] >= 'a' && cardChars[i] <= 'z')){
					return false ;
				}
			}
			return true ;
		}
	}
	//-------------------------------------测试按钮
	
	//退出应用
	public void ExitGame(){
		// Application.Quit has no effect when running inside the Unity editor.
		Application.Quit ();
	}
	
	//-------------------------------------测试按钮
}
