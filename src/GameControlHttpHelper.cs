using UnityEngine;
using System.Collections;
using System.Text;

public class GameControlHttpHelper : MonoBehaviour
{
	public GameControl GC;

	private int getLoginPlatSign (LoginPlatType type)
	{
		int platSign = 2;
		
		switch (type) {
		case LoginPlatType.EvroTix:
			platSign = 1;
			break;
		case LoginPlatType.SMS:
			platSign = 2;
			break;
		case LoginPlatType.Visitor:
			platSign = 3;
			break;
		case LoginPlatType.WeChat:
			platSign = 4;
			break;
		case LoginPlatType.QQ:
			platSign = 5;
			break;
		case LoginPlatType.SelteLorVisitor:
			platSign = 10;
			break;
		case LoginPlatType.TortezaVisitor:
			platSign = 11;
			break;
		case LoginPlatType.WechatCode:
			platSign = 6;
			break;
		case LoginPlatType.Baidu:
			platSign = 21;
			break;
		case LoginPlatType.TencentWeChat:
			platSign = 22;
			break;
		case LoginPlatType.TencentQQ:
			platSign = 23;
			break;
		case LoginPlatType.Lenovo:
			platSign = 24;
			break;
		case LoginPlatType.U360:
			platSign = 25;
			break;
		case LoginPlatType.XiaoMi:
			platSign = 26;
			break;
		case LoginPlatType.Oppo:
			platSign = 27;
			break;
		case LoginPlatType.Vivo:
			platSign = 28;
			break;
		case LoginPlatType.Huawei:
			platSign = 29;
			break;
		case LoginPlatType.SollaRenVisitor:
			platSign = 105;
			break;
		case LoginPlatType.SollaRenQQ:
			platSign = 101;
			break;
		case LoginPlatType.SollaRenWeibo:
			platSign = 104;
			break;
		case LoginPlatType.AppScan:
			platSign = 200;
			break;
		}

		return platSign;
	}

	public IEnumerator EvroTixHTTPRequest ()
	{
		StringBuilder address = new StringBuilder ();
		WWWForm form = new WWWForm ();
		string requestType = GameCenter.SystemConnectionStatus.HTTPRequestType.ToString ();
		bool isPost = false;
		string md5 = null;
		string userPassBase64 = null;

		switch (GameCenter.SystemConnectionStatus.HTTPRequestType) {
		case ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode:
			isPost = true;
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, string.Empty, GameCenter.NowBranchSetting.GetServerSetting ("Mid"), GameCenter.NowBranchSetting.GetServerSetting ("Sid"), GameCenter.SystemConnectionStatus.storeUDID, GameCenter.NowBranchSetting.GetServerSetting ("MobileRegisterKey"));
			form.AddField ("type", "7");
			form.AddField ("phone", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
			form.AddField ("pwd", string.Empty);
			form.AddField ("mid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			form.AddField ("sid", GameCenter.NowBranchSetting.GetServerSetting ("Sid"));
			form.AddField ("mac", GameCenter.SystemConnectionStatus.storeUDID);
			form.AddField ("md5", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileRegisterUrl"));
			break;
		case ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode:
			isPost = true;
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.SystemConnectionStatus.storeUserInfo.userIdCard, GameCenter.SystemConnectionStatus.storeUserInfo.userEmail, GameCenter.NowBranchSetting.GetServerSetting ("MobileRegisterKey"));
			form.AddField ("type", "1");
			form.AddField ("uid", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			form.AddField ("phone", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
			form.AddField ("idcard", GameCenter.SystemConnectionStatus.storeUserInfo.userIdCard);
			form.AddField ("email", GameCenter.SystemConnectionStatus.storeUserInfo.userEmail);
			form.AddField ("md5", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileRegisterUrl"));
			break;
		case ConnectionHTTPType.EvroTixFastRegister:
			isPost = true;
			userPassBase64 = Zalretec.EncryptIssue.Base64Encrypt (GameCenter.SystemConnectionStatus.storeUserInfo.userPass);
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, userPassBase64, GameCenter.NowBranchSetting.GetServerSetting ("Mid"), GameCenter.NowBranchSetting.GetServerSetting ("Sid"), GameCenter.SystemConnectionStatus.storeUDID, GameCenter.NowBranchSetting.GetServerSetting ("MobileRegisterKey"));
			form.AddField ("type", "6");
			form.AddField ("phone", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
			form.AddField ("code", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode);
			form.AddField ("pwd", userPassBase64);
			form.AddField ("mid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			form.AddField ("sid", GameCenter.NowBranchSetting.GetServerSetting ("Sid"));
			form.AddField ("mac", GameCenter.SystemConnectionStatus.storeUDID);
			form.AddField ("md5", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileRegisterUrl"));
			break;
		case ConnectionHTTPType.EvroTixNormalRegister:
			isPost = true;
			userPassBase64 = Zalretec.EncryptIssue.Base64Encrypt (GameCenter.SystemConnectionStatus.storeUserInfo.userPass);
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.SystemConnectionStatus.storeUserInfo.userIdCard, GameCenter.SystemConnectionStatus.storeUserInfo.userEmail, GameCenter.NowBranchSetting.GetServerSetting ("Mid"), GameCenter.NowBranchSetting.GetServerSetting ("Sid"), GameCenter.SystemConnectionStatus.storeUDID, GameCenter.NowBranchSetting.GetServerSetting ("MobileRegisterKey"));
			form.AddField ("type", "2");
			form.AddField ("uid", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			form.AddField ("phone", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
			form.AddField ("idcard", GameCenter.SystemConnectionStatus.storeUserInfo.userIdCard);
			form.AddField ("email", GameCenter.SystemConnectionStatus.storeUserInfo.userEmail);
			form.AddField ("pwd", userPassBase64);
			form.AddField ("code", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode);
			form.AddField ("mid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			form.AddField ("sid", GameCenter.NowBranchSetting.GetServerSetting ("Sid"));
			form.AddField ("mac", GameCenter.SystemConnectionStatus.storeUDID);
			form.AddField ("md5", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileRegisterUrl"));
			break;
		case ConnectionHTTPType.Login:
			string loginMid = GameCenter.NowBranchSetting.GetServerSetting ("Mid");
			string loginSid = GameCenter.NowBranchSetting.GetServerSetting ("Sid");
			loginMid = (loginMid == null) ? "0" : loginMid;
			loginSid = (loginSid == null) ? "0" : loginSid;

			address.Append (GameCenter.NowBranchSetting.GetServerAddress (GC.loginRetryCount));
			address.Append ("login?");
			if (GameCenter.SystemConnectionStatus.storePlatType == LoginPlatType.SMS) {
				address.Append ("user_name=").Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.storeUserInfo.userName)).Append ("&")
					.Append ("password=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode).Append ("&")
						.Append ("mac=").Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
						.Append ("plat_type=").Append (getLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType)).Append ("&")
						.Append ("nickname=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber).Append ("&")
						.Append ("mid=").Append (loginMid).Append ("&")
						.Append ("sid=").Append (loginSid).Append ("&")
						.Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
						.Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion);
			} else {
				address.Append ("user_name=").Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.storeUserInfo.userName)).Append ("&")
					.Append ("password=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPass).Append ("&")
						.Append ("mac=").Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
						.Append ("plat_type=").Append (getLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType)).Append ("&")
						.Append ("nickname=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userNickName).Append ("&")
						.Append ("mid=").Append (loginMid).Append ("&")
						.Append ("sid=").Append (loginSid).Append ("&")
						.Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
						.Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion);
			}
			break;
		case ConnectionHTTPType.LoginPC:
			address.Append (GameCenter.NowBranchSetting.GetServerAddress (GC.loginRetryCount));
			address.Append ("login_pc?");
			address.Append ("user_name=").Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.commandLineArgs.userName)).Append ("&")
				.Append ("password=").Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.commandLineArgs.userSign)).Append ("&")
					.Append ("mac=").Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
					.Append ("plat_type=").Append (getLoginPlatSign (GameCenter.SystemConnectionStatus.commandLineArgs.logintype)).Append ("&")
					.Append ("nickname=").Append (string.Empty).Append ("&")
					.Append ("mid=").Append ("Z001").Append ("&")
					.Append ("sid=").Append ("0").Append ("&")
					.Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
					.Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion);
			break;
		case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey"));
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginUrl"))
				.Append ("?type=1").Append ("&&")
					.Append ("uid=").Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.storeUserInfo.userName)).Append ("&&")
					.Append ("phone=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber).Append ("&&")
					.Append ("md5=").Append (md5);
			break;
		case ConnectionHTTPType.EvroTixTencentPayMoney:
			isPost = true;
			System.Collections.Hashtable tencentPayParams = (System.Collections.Hashtable)MiniJSON.jsonDecode (GameCenter.SystemConnectionStatus.storeJson);
			
			string pftype = (string)tencentPayParams ["pftype"];
			string openid = (string)tencentPayParams ["openid"];
			string openkey = (string)tencentPayParams ["openkey"];
			string appid = (string)tencentPayParams ["appid"];
			string pf = (string)tencentPayParams ["pf"];
			string pfkey = (string)tencentPayParams ["pfkey"];
			string zoneid = (string)tencentPayParams ["zoneid"];
			string amt = (string)tencentPayParams ["amt"];
			string billno = (string)tencentPayParams ["billno"];

			form.AddField ("pftype", pftype);
			form.AddField ("openid", openid);
			form.AddField ("openkey", openkey);
			form.AddField ("appid", appid);
			form.AddField ("pf", pf);
			form.AddField ("pfkey", pfkey);
			form.AddField ("zoneid", zoneid);
			form.AddField ("amt", amt);
			form.AddField ("billno", billno);
			
			GameCenter.SystemConnectionStatus.storePayOrder = billno;

			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("TencentRechargeUrl"));
			break;
		case ConnectionHTTPType.EvroTixModifyLoginPassword:
			isPost = true;
			string newPass = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeNewUserPass);
			string oldPass = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeOldUserPass);
			md5 = Zalretec.EncryptIssue.Md5Sum ("3", GameCenter.SystemConnectionStatus.storeUserInfo.userName, newPass, GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey"));
			form.AddField ("type", "3");
			form.AddField ("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			form.AddField ("param", newPass);
			form.AddField ("pwd", oldPass);
			form.AddField ("m", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("ModifyUserInfoUrl"));
			break;
		case ConnectionHTTPType.EvroTixModifySceondPassword:
			isPost = true;
			string newSecPass = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeNewUserPass);
			string oldSecPass = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeOldUserPass);
			md5 = Zalretec.EncryptIssue.Md5Sum ("2", GameCenter.SystemConnectionStatus.storeUserInfo.userName, newSecPass, GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey"));
			form.AddField ("type", "2");
			form.AddField ("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			form.AddField ("param", newSecPass);
			form.AddField ("pwd", oldSecPass);
			form.AddField ("m", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("ModifyUserInfoUrl"));
			break;
		case ConnectionHTTPType.EvroTixIosPayMoney:
			isPost = true;
			userPassBase64 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPass);
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userName, userPassBase64, GameCenter.SystemConnectionStatus.storeTransctionId, GameCenter.SystemConnectionStatus.storeTransctionData, GameCenter.SystemConnectionStatus.storePayOrder, GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"));
			string sign = Zalretec.EncryptIssue.Md5Sum (GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"), GameCenter.NowBranchSetting.GetServerSetting ("Mid"), GameCenter.SystemConnectionStatus.storePsId, GameCenter.SystemConnectionStatus.storeGameId, GameCenter.NowBranchSetting.nowVersionString);
			string environment = GameCenter.onIosTransctionGetEnvironment (GameCenter.SystemConnectionStatus.storeTransctionData);

			form.AddField ("amount", GameCenter.SystemConnectionStatus.storePayMoney);
			form.AddField ("mode", 0);
			form.AddField ("iosordernum", GameCenter.SystemConnectionStatus.storeTransctionId);
			form.AddField ("userid", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			form.AddField ("pwd", userPassBase64);
			form.AddField ("receiptdata", GameCenter.SystemConnectionStatus.storeTransctionData);
			form.AddField ("key", md5);
			form.AddField ("environment", environment);
			form.AddField ("orderid", GameCenter.SystemConnectionStatus.storePayOrder);
			form.AddField ("majianame", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			form.AddField ("psId", GameCenter.SystemConnectionStatus.storePsId);
			form.AddField ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
			form.AddField ("version", GameCenter.NowBranchSetting.nowVersionString);
			form.AddField ("sign", sign);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeUrlNew"));
			break;
		case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
			isPost = true;
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid, GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey"));
			form.AddField ("userid", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
			form.AddField ("m", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("GetPhoneNumberUrl"));
			break;
		case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey"));
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginUrl"))
				.Append ("?").Append ("type=3").Append ("&")
					.Append ("uid=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid).Append ("&&")
					.Append ("phone=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber).Append ("&&")
					.Append ("md5=").Append (md5);
			break;
		case ConnectionHTTPType.EvroTixBindPhone:
			isPost = true;
			string newBindPass = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeNewUserPass);
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid, newBindPass, GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey"));
			form.AddField ("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			form.AddField ("userID", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
			form.AddField ("pwd", newBindPass);
			form.AddField ("phonenum", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
			form.AddField ("code", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode);
			form.AddField ("m", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("BindPhoneUrl"));
			break;
		case ConnectionHTTPType.EvroTixLoginFromMobile:
			isPost = true;

			StringBuilder loginKeyString = new StringBuilder ();
			loginKeyString.Append (GameCenter.SystemConnectionStatus.storeScanClientId).Append ("|").Append (GameCenter.NowUser.gameid).Append ("|").Append ((int)System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
			UnityEngine.Debug.Log ( loginKeyString.ToString ());
			string loginPCKey = Zalretec.EncryptIssue.DES3Encrypt (loginKeyString.ToString (), GameCenter.NowBranchSetting.GetServerSetting ("ScanDirectKey"));
			form.AddField ("key", loginPCKey);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("ScanDirectUrl"));
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetStatus:
			isPost = true;
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"), GameCenter.NowBranchSetting.GetServerSetting ("Mid"), GameCenter.SystemConnectionStatus.storePsId, GameCenter.SystemConnectionStatus.storeGameId, GameCenter.NowBranchSetting.nowVersionString);
			form.AddField ("act", "status");
			form.AddField ("mjid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			form.AddField ("psId", GameCenter.SystemConnectionStatus.storePsId);
			form.AddField ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
			form.AddField ("version", GameCenter.NowBranchSetting.nowVersionString);
			form.AddField ("sign", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("UnionChargeUrl"));
			UnityEngine.Debug.Log ("[GAMECONTROL]  Send Union Goods Get Status : mjid = " + GameCenter.NowBranchSetting.GetServerSetting ("Mid") +
				" psId = " + GameCenter.SystemConnectionStatus.storePsId +
				" gameid = " + GameCenter.SystemConnectionStatus.storeGameId +
				" version = " + GameCenter.NowBranchSetting.nowVersionString);
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
			isPost = true;
			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"), GameCenter.NowBranchSetting.GetServerSetting ("Mid"), GameCenter.SystemConnectionStatus.storePsId, GameCenter.SystemConnectionStatus.storeGameId);
			form.AddField ("act", "configs");
			form.AddField ("mjid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			form.AddField ("psId", GameCenter.SystemConnectionStatus.storePsId);
			form.AddField ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
			form.AddField ("sign", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("UnionChargeUrl"));
			UnityEngine.Debug.Log ("[GAMECONTROL]  Send Union Goods Get Goods : mjid = " + GameCenter.NowBranchSetting.GetServerSetting ("Mid") +
				" psId = " + GameCenter.SystemConnectionStatus.storePsId +
				" gameid = " + GameCenter.SystemConnectionStatus.storeGameId);
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
			isPost = true;
			string unionGoodsDeviceType = "1";

			unionGoodsDeviceType = "1";

			md5 = Zalretec.EncryptIssue.Md5Sum (GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"), GameCenter.NowBranchSetting.GetServerSetting ("Mid"), GameCenter.SystemConnectionStatus.storePsId, GameCenter.NowBranchSetting.nowVersionString, GameCenter.SystemConnectionStatus.storeUnionGoodsId, GameCenter.SystemConnectionStatus.storePayType, "2", GameCenter.SystemConnectionStatus.storeGameId, GameCenter.SystemConnectionStatus.storeUserInfo.userPuid, unionGoodsDeviceType);
			form.AddField ("act", "order");
			form.AddField ("mjid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			form.AddField ("psId", GameCenter.SystemConnectionStatus.storePsId);
			form.AddField ("version", GameCenter.NowBranchSetting.nowVersionString);
			form.AddField ("goodsid", GameCenter.SystemConnectionStatus.storeUnionGoodsId);
			form.AddField ("payType", GameCenter.SystemConnectionStatus.storePayType.ToString ());
			form.AddField ("versdk", "2");
			form.AddField ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
			form.AddField ("usrid", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
			form.AddField ("deviceType", unionGoodsDeviceType);
			form.AddField ("sign", md5);
			address.Append (GameCenter.NowBranchSetting.GetServerSetting ("UnionChargeUrl"));
			UnityEngine.Debug.Log ("[GAMECONTROL]  Send Union Goods Get Order : mjid = " + GameCenter.NowBranchSetting.GetServerSetting ("Mid") +
				" psId = " + GameCenter.SystemConnectionStatus.storePsId +
				" gameid = " + GameCenter.SystemConnectionStatus.storeGameId +
				" version = " + GameCenter.NowBranchSetting.nowVersionString +
				" goodsid = " + GameCenter.SystemConnectionStatus.storeUnionGoodsId +
				" payType = " + GameCenter.SystemConnectionStatus.storePayType +
				" versdk = 2 userid = " + GameCenter.SystemConnectionStatus.storeUserInfo.userPuid +
				" deviceType = " + unionGoodsDeviceType +
				" sign = " + md5);
			break;
		case ConnectionHTTPType.SollaRenGetAuth:
			address.Append (GameCenter.NowBranchSetting.GetServerAddress ());
			address.Append ("get_yh_auth?");
			address.Append ("type=").Append (getLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType));
			break;
		case ConnectionHTTPType.SollaRenQueryAuth:
			address.Append (GameCenter.NowBranchSetting.GetServerAddress ());
			address.Append ("while_openId?");
			address.Append ("token=").Append (GameCenter.SystemConnectionStatus.storeSollaRenAuthToken);
			break;
		}

		string logAddress = System.Text.RegularExpressions.Regex.Replace (address.ToString (), "password=[^&]*", "password=***");
		UnityEngine.Debug.Log ("[GAMECONTROL] HTTP Send To: " + logAddress);
		GameCenter.LOG.WriteLog ("[GAMECONTROL] HTTP Send To: " + logAddress, LogType.HttpRequest);

		WWW www;

		if (isPost) {
			www = new WWW (address.ToString (), form);
		} else {
			www = new WWW (address.ToString ());
		}

		yield return www;

		GC.loginServerHasResponsed = true;

		if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixIosPayMoney ||
			GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixGetBindPhoneStatus ||
			GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixBindPhone ||
			GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixTencentPayMoney ||
			GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixUnionGoodsGetOrder ||
			GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixUnionGoodsGetGoods ||
			GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixUnionGoodsGetStatus ||
			GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenGetAuth ||
			GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenQueryAuth) {
			GC.loginServerResponse = www.text;
		} else if (GameCenter.SystemConnectionStatus.HTTPRequestType != ConnectionHTTPType.Login && GameCenter.SystemConnectionStatus.HTTPRequestType != ConnectionHTTPType.LoginPC) {
			GC.loginServerResponse = "{\"type\":\"" + requestType + "\",\"respones\":\"" + www.text + "\"}";
		} else {
			GC.loginServerResponse = www.text;
		}


		UnityEngine.Debug.Log ("[GAMECONTROL] Login Server Response::" + GC.loginServerResponse);
		GameCenter.LOG.WriteLog ("[GAMECONTROL] Login Server Response::" + GC.loginServerResponse, LogType.HttpRequest);
		GameCenter.SystemConnectionStatus.triggerHttpRequestDone ();
	}

	public  void EvroTixHttpResponseLobbyGame ()
	{
		switch (GameCenter.SystemConnectionStatus.HTTPRequestType) {
		case ConnectionHTTPType.EvroTixModifyLoginPassword:
			HttpServerResponse response = JsonUtility.FromJson<HttpServerResponse> (GC.loginServerResponse);
			HttpResponse modifyPass = new HttpResponse (response);

			UnityEngine.Debug.Log ("[GAMECONTROL] EvroTixModifyLoginPassword: " + modifyPass.success + "  " + modifyPass.responseText);

			GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixModifyLoginPassword, modifyPass.responseText);
			if (modifyPass.success) {
				GameCenter.POST.MsgOut (NetMessageType.EvroTixUpdatePassword, new object[] {
					GameCenter.SystemConnectionStatus.storeNewUserPass
				});
				GameCenter.SystemConnectionStatus.triggerFinishModifyLoginPassword ();


				GameCenter.UserOnErrorRespones (NetMessageType.ModifyLoginPass, ErrorDefine.SUCCESS, false);

				if (GameCenter.LocalUserInfo.isStoreUserInfo) {
					GameCenter.LocalUserInfo.updateInfo (GameCenter.SystemConnectionStatus.storeUserInfo.userName, GameCenter.SystemConnectionStatus.storeUserInfo.userPass, true);
				}
			}
			break;
		case ConnectionHTTPType.EvroTixModifySceondPassword:
			HttpServerResponse secResponse = JsonUtility.FromJson<HttpServerResponse> (GC.loginServerResponse);
			HttpResponse modifySecPass = new HttpResponse (secResponse);
			
			UnityEngine.Debug.Log ("[GAMECONTROL] EvroTixModifySceondPassword: " + modifySecPass.success + "  " + modifySecPass.responseText);
			
			GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixModifySceondPassword, modifySecPass.responseText);
			if (modifySecPass.success) {
				GameCenter.UserOnErrorRespones (NetMessageType.ModifyLoginPass, ErrorDefine.SUCCESS, false);
			}
			break;
		case ConnectionHTTPType.EvroTixIosPayMoney:
			HttpServerCodeStrMsgRespones payCheckResponse = JsonUtility.FromJson<HttpServerCodeStrMsgRespones> (GC.loginServerResponse);
			UnityEngine.Debug.Log ("[GAMECONTROL] EvroTixIosPayCheck: " + payCheckResponse.code + "  " + payCheckResponse.msg);

			if (payCheckResponse.code == "A00006") {
				UnityEngine.Debug.Log ("[GAMECONTROL] EvroTixIosPayMoney Fishished Passed!");
				GameCenter.UserOnErrorRespones (NetMessageType.Buy, GameCenter.DD.GetErrorText (ErrorDefine.PAY_MONEY_DONE));
				GameCenter.POST.MsgOut (NetMessageType.EvroTixBuy, new object[] {
					GameCenter.SystemConnectionStatus.storePayOrder,
					GameCenter.SystemConnectionStatus.storeTransctionId
				});
			} else {
				GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixGetPayOrder, payCheckResponse.msg);
			}
			break;
		case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
			Hashtable bindResponse = (Hashtable)MiniJSON.jsonDecode (GC.loginServerResponse);
			string phoneNumber = (string)bindResponse ["phonenum"];
			int bindStatus = System.Convert.ToInt32 (bindResponse ["bind"]);
			UnityEngine.Debug.Log ("[GAMECONTROL] Bind Phone Status :: " + (bindStatus == 0 ? "False" : "True " + phoneNumber));
			bool isBound = bindStatus == 0 ? false : true;
			string maskedPhoneNumber = (phoneNumber != null && phoneNumber.Length > 7) ? "*******" + phoneNumber.Substring (7) : string.Empty;
			GameCenter.WINDOW.OnRefreshSpecial (WindowType.BindPhoneWindow, new object[] {
				isBound,
				maskedPhoneNumber
			});
			break;
		case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
			HttpServerResponse sendBindPhoneResponse = JsonUtility.FromJson<HttpServerResponse> (GC.loginServerResponse);
			HttpResponse bindSendPhonePass = new HttpResponse (sendBindPhoneResponse);
			
			UnityEngine.Debug.Log ("[GAMECONTROL] EvroTixBindPhoneSendPhoneCode: " + bindSendPhonePass.success + "  " + bindSendPhonePass.responseText);
			
			GameCenter.WINDOW.SendPhoneCodeForBindResult ();
			GameCenter.UserOnErrorRespones (bindSendPhonePass.type, bindSendPhonePass.responseText);
			
			break;
		case ConnectionHTTPType.EvroTixBindPhone:
			Hashtable bindPhoneResponse = (Hashtable)MiniJSON.jsonDecode (GC.loginServerResponse);

			string bindPhoneResponseContent = (string)bindPhoneResponse ["content"];
			bool bindPhoneResponseResult = (bool)bindPhoneResponse ["result"];
			UnityEngine.Debug.Log ("Bind Phone Result :: " + (bindPhoneResponseResult == true ? "True" : "False") + "  Content :: " + bindPhoneResponseContent);

			GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixBindPhone, bindPhoneResponseContent);
			GameCenter.WINDOW.BindPhoneResult (bindPhoneResponseResult);

			break;
		case ConnectionHTTPType.EvroTixLoginFromMobile:
			break;
		case ConnectionHTTPType.EvroTixTencentPayMoney:
			System.Collections.Hashtable EvroTixTencentPayMoneyResponses = (System.Collections.Hashtable)MiniJSON.jsonDecode (GC.loginServerResponse);
			
			int tencentPayCode = System.Convert.ToInt32 (EvroTixTencentPayMoneyResponses ["code"]);
			string tencentPayMsg =(string) EvroTixTencentPayMoneyResponses ["msg"];

			AndroidTransActionResult result;
			result = new AndroidTransActionResult ();
			result.payOrder = GameCenter.SystemConnectionStatus.storePayOrder;
			result.result = tencentPayCode;
			result.errorText = tencentPayMsg;
			
			if (tencentPayCode == -2) {
				GameCenter.UserOnTencentPayMoneyRecharge ();
			} else {
				GameCenter.UserOnPayMoneyResult (result);
			}
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetStatus:
			System.Collections.Hashtable unionGoodsStatusResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode (GC.loginServerResponse);
			int unionGoodsStatusCode = System.Convert.ToInt32 (unionGoodsStatusResponse ["code"]);
			int unionGoodsStatus = 0;
			if (unionGoodsStatusCode == 0) {
				unionGoodsStatus = System.Convert.ToInt32 (unionGoodsStatusResponse ["data"]);
			}
			GameCenter.onEvroTixUserChargeUnionGoodsStatus (unionGoodsStatus, false);
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
			HttpServerResponseUnionGoodsListResponse unionGoodsResponse = JsonUtility.FromJson<HttpServerResponseUnionGoodsListResponse> (GC.loginServerResponse);
			
			if (GameCenter.GS.DebugSetting.IsGCWatchInfo) {
				GC.GCVIEWER.httpServerResponseUnionGoodsListResponse = unionGoodsResponse;
			}
			
			System.Collections.Generic.List<UnionGoodsInfo> allGoods = new System.Collections.Generic.List<UnionGoodsInfo> ();
			foreach (HttpServerResponseUnionGoodsListGoods g in unionGoodsResponse.data) {
				allGoods.Add (new UnionGoodsInfo (g));
			}
			
			GameCenter.NowBranchSetting.androidGoodsList = allGoods.ToArray ();
			GameCenter.onEvroTixUserChargeUnionGoodsGotGoods ();
			
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
			System.Collections.Hashtable unionGoodsOrderResponse = (System.Collections.Hashtable)MiniJSON.jsonDecode (GC.loginServerResponse);
			int unionGoodsOrderCode = System.Convert.ToInt32 (unionGoodsOrderResponse ["code"]);
			
			if (unionGoodsOrderCode == 0) {
				System.Collections.Hashtable responseData = (System.Collections.Hashtable)unionGoodsOrderResponse ["data"];
				
				string orderId = (string)responseData ["orderid"];
				string HttpUrl = (string)responseData ["retun_url"];
				int coinAmount = System.Convert.ToInt32 (responseData ["coin"]);
				int moneyNum = System.Convert.ToInt32 (responseData ["rmb"]);
				GameCenter.SystemConnectionStatus.storePayMoney = moneyNum;
				GameCenter.SystemConnectionStatus.storePayBuyType = 1;
				UnionGoodsPayType UGPayType = (UnionGoodsPayType)GameCenter.SystemConnectionStatus.storePayType;
				switch (UGPayType) {
				case UnionGoodsPayType.Alipay:
					AndroidTransWeChatAuthLocalPayInfo payInfo = new AndroidTransWeChatAuthLocalPayInfo (orderId, moneyNum, coinAmount, HttpUrl, null);
					string AliPayInfo = JsonUtility.ToJson (payInfo);
					UnityEngine.Debug.Log ("[GAMECONTROL] Union Goods Ali Pay Order : " + (int)UGPayType + " :: Ali :" + AliPayInfo);
					GameCenter.onEvroTixUserChargeMoneyAli (orderId, AliPayInfo);
					break;
				case UnionGoodsPayType.Wechat:
					GameCenter.POST.MsgOut (NetMessageType.EvroTixOrder, new object[]{moneyNum,
					"1",
					orderId,
						"4"});
					GameCenter.onCheckOrderFail (orderId, null, moneyNum * 100, 4);
					break;
				case UnionGoodsPayType.HeepayWechat:
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo = new AndroidTransWeChatHeePayOrderInfo ();
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.agent_bill_id = orderId;
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.agent_bill_time = (string)responseData ["bill_time"];
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.agent_id = "YOUR_HEEPAY_AGENT_ID";
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.goods_name = "金币" + coinAmount;
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.goods_note = "游戏金币";
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.goods_num = "1";
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.notify_url = HttpUrl;
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.pay_amt = moneyNum.ToString ();
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.pay_type = "30";
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.remark = orderId;
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.return_url = HttpUrl;
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.user_ip = (string)responseData ["ip"];
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.version = "2";
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.sign = (string)responseData ["sign"];
					string haoPayMetaOption = "[{\"s\":\"Android\",\"n\":\"欢乐3D捕鱼\",\"id\":\"com.example.fish3d\"},{\"s\":\"IOS\",\"n\":\"\",\"id\":\"\"}]";
					#if UNITY_EDITOR || UNITY_STANDALONE_WIN
					haoPayMetaOption = "[{\"s\":\"Android\",\"n\":\"欢乐3D捕鱼\",\"id\":\"com.example.fish3d\"},{\"s\":\"IOS\",\"n\":\"\",\"id\":\"\"}]";
					#endif
					UnityEngine.Debug.Log ("[GAMECONTROL] Heepay Meta Option:" + haoPayMetaOption);
					byte[] metaOptionBytes = Encoding.UTF8.GetBytes (haoPayMetaOption);
					metaOptionBytes = Encoding.Convert (Encoding.UTF8, Encoding.GetEncoding (936), metaOptionBytes);
					string metaOptionText = Encoding.GetEncoding (936).GetString (metaOptionBytes);
					GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.meta_option = WWW.EscapeURL (Zalretec.EncryptIssue.Base64Encrypt (metaOptionText, 936));
					string HeepayRechargeInfo = JsonUtility.ToJson (GameCenter.SystemConnectionStatus.storeHeepayOrderInfo);

					UnityEngine.Debug.Log ("[GAMECONTROL] Union Goods Heepay Pay Order :" + HeepayRechargeInfo);
					GameCenter.onEvroTixUserChargeMoneyWeChatHeePay (orderId, HeepayRechargeInfo);
					break;
				case UnionGoodsPayType.IosIAP:
					GameCenter.SystemConnectionStatus.storePayOrder = orderId;
					GameCenter.onEvroTixUserChargeMoneyIos (orderId);
					break;
				default:
					AndroidTransWeChatAuthLocalPayInfo otherWay = new AndroidTransWeChatAuthLocalPayInfo (orderId, moneyNum, coinAmount, HttpUrl, null);
					if (UGPayType == UnionGoodsPayType.Vivo) {
						otherWay.body = coinAmount.ToString ();
						otherWay.sign = (string)responseData ["sign"];
					}
					string Info = JsonUtility.ToJson (otherWay);
					UnityEngine.Debug.Log ("[GAMECONTROL] Union Goods Fork Pay Order  :" + Info);
					GameCenter.onEvroTixUserChargeMoneyFork (orderId, Info);
					if (UGPayType == UnionGoodsPayType.Midas) {
						GameCenter.NowBranchSetting.SetServerSetting ("TencentRechargeUrl", HttpUrl);
					}
					break;
				}
			} else {
				string message = (string)unionGoodsOrderResponse ["msg"];
				GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixUnionGoodsGetOrder, message);
			}
			break;
		}


	}


}
