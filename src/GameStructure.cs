/*
 * Declares serializable data holders for login, connection, firing and order checks.
 * ConnectionStatus is the shared state: trigger methods store their inputs in store fields or
 * storeUserInfo and mark a pending request through isHaveTryHTTPRequest and HTTPRequestType, while
 * the confirm, timeout and failure triggers record outcomes. Branch-specific triggers first check
 * GameCenter.IsNowBranch and, on any other branch, return false and change nothing. Neither
 * constructor creates storeUserInfo; initNew does, and triggers that write user info need it to
 * exist.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConnectionAuthInfo
{
	public string openId;
	public string access_token;
    public LoginPlatType loginType;
    public bool isSuccess;
}

[Serializable]
public class ConnectionUserInfo
{
	public string userName;
	public string userPass;
	public string userIdCard;
	public string userPhoneNumber;
	public string userEmail;
	public string userPhoneCode;

	public string userNickName;
	public string userPuid;
}

[Serializable]
public class ConnectionCommandLineArgs
{
    public string userName;
    public string userSign;
    public LoginPlatType logintype;
    public string[] otherArgs;

    /// <summary>
    /// Starts with an empty array, so a fresh instance holds an empty list rather than null.
    /// </summary>
    public ConnectionCommandLineArgs()
    {
        otherArgs = new string[0];
    }

    /// <summary>
    /// Rebuilds the array with arg appended and treats null as empty; for example, ["a"] plus "b"
    /// gives ["a","b"]. Each call copies the whole array.
    /// </summary>
    public void AddArgs(string arg)
    {
        List<string> argList = new List<string>();
        if(otherArgs == null)
        {
            otherArgs = new string[0];
        }
        if(otherArgs.Length > 0)
        {
            foreach(string otherArg in otherArgs)
            {
                argList.Add(otherArg);
            }
        }
        argList.Add(arg);
        otherArgs = argList.ToArray();
    }
}

[Serializable]
public class ConnectionStatus
{
    public int storeGoodsIndex = 2;
    public string storeGoodsId = "renminbi1a_02";
    public string storeIosEnvironment = "Sandbox";

    public string storeUserName;
	public string storeUserPass;
	public string storeOldUserPass;
	public string storeNewUserPass;
	public string storeToken;
    public string storeNickName;
    public int storePayMoney;
    public int storePayBuyType;
    public string storePayOrder;
    public AndroidTransWeChatHeePayOrderInfo storeHeepayOrderInfo;

    public string storeUnionGoodsId;

	public string storeTransctionId;
	public string storeTransctionData;

    public ErrorDefine storeError;
    public string storeErrorText;

	public ConnectionUserInfo storeUserInfo;

    public string storeLoginIP = "0,0,0,0";
    public string storeScanClientId;
    public int storeDeviceType = 11;
    public string storeUDID;
    public int storePsId;
    public string storeGameId = "508";

    public int storePayType;

    public ServerInfo storeServer;

    public string storeSollaRenAuthToken;

    public bool isOnOffline;
	public SystemSceneType offlineState;
	public SceneDetailType offlineScene = SceneDetailType.PVENewbie;
	public bool isOfflinePvpScene;
	public bool isHaveToken;
	public bool isHaveUserInfo;
	public bool isHaveTryHTTPRequest;
	public bool isHaveTryUserInfo;
	public bool isToRegister;
	public bool isToChangeNickName;
	public bool isSecondTokenError;
	public bool isEvroTixNeedSMSLogin;
    public bool isVisitorLogin;
    public bool isWechatLogin;
    public bool isQQLogin;

	public ConnectionHTTPType HTTPRequestType = ConnectionHTTPType.SendPhoneCode;

	public LoginPlatType storePlatType = LoginPlatType.EvroTix;

    public DateTime timeOutETA;
    public bool isOnTimeOutIssue;
    public bool isTriggerdTimeout;
    public SystemTimeOutIssue timeOutIssue;

    public ConnectionCommandLineArgs commandLineArgs;

    public string storeJson;

    public ConnectionStatus()
    {
    }

    /// <summary>
    /// Creates commandLineArgs, which triggerStartWithCommandLineArgs writes into; the
    /// parameterless constructor leaves it null.
    /// </summary>
    public ConnectionStatus(string udid)
    {
        storeUDID = udid;
        commandLineArgs = new ConnectionCommandLineArgs();
        storeDeviceType = 11;
        storePsId = 0;
    }

	/// <summary>
	/// Clears the login flags and replaces storeUserInfo with an empty instance, which drops stored
	/// credentials; the token, timeout and command-line state stay as they are.
	/// </summary>
	public void initNew()
	{
		isOnOffline = false;
		isHaveToken = false;
		isHaveUserInfo = false;
		isHaveTryHTTPRequest = false;
		isToRegister = false;
		isToChangeNickName = false;
		storeUserInfo = new ConnectionUserInfo ();
	}

    /// <summary>
    /// The deadline is an absolute local time: 30 seconds sets timeOutETA to 30 seconds from now.
    /// It also clears any earlier fired state.
    /// </summary>
    public void triggerSetTimeOut(int seconds,SystemTimeOutIssue issue)
    {
        timeOutETA = DateTime.Now.AddSeconds(seconds);
        isOnTimeOutIssue = true;
        isTriggerdTimeout = false;
        timeOutIssue = issue;
    }

    public void triggerClearTimeOut()
    {
        isOnTimeOutIssue = false;
        isTriggerdTimeout = false;
    }

    /// <summary>
    /// Marks the timeout as fired and no longer pending; triggerClearTimeOut clears both flags.
    /// </summary>
    public void triggerTimeOut()
    {
        isOnTimeOutIssue = false;
        isTriggerdTimeout = true;
    }

	public void triggerHttpRequestDone()
	{
		isHaveTryHTTPRequest = false;
	}

	/// <summary>
	/// Only the phone-code request types are accepted; any other type clears the pending
	/// request flag and returns false without touching stored user info.
	/// </summary>
	public bool triggerEvroTixSendPhoneCode(string phoneNumber, ConnectionHTTPType requestType = ConnectionHTTPType.SendPhoneCode, string idCard = null, string email = null, string userName = null)
	{
		if (requestType == ConnectionHTTPType.SendPhoneCode
            || requestType == ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode
            || requestType == ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode
            || requestType == ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode
            || requestType == ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode)
        {
			storeUserInfo.userPhoneNumber = phoneNumber;
			storeUserInfo.userIdCard = idCard;
			storeUserInfo.userEmail = email;
			isHaveTryHTTPRequest = true;
			HTTPRequestType = requestType;
            // Only the normal-register code request stores the user name. Every accepted call
            // overwrites idCard and email, with null when they are omitted.
            if(requestType == ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode)
            {
                storeUserInfo.userName = userName;
            }
			return true;
		}
		isHaveTryHTTPRequest = false;
		return false;
	}

	public void triggerEvroTixGetBindPhoneStatus()
	{
		isHaveTryHTTPRequest = true;
		HTTPRequestType = ConnectionHTTPType.EvroTixGetBindPhoneStatus;
	}

	/// <summary>
	/// No branch check is made; the new password waits in storeNewUserPass.
	/// </summary>
	public void triggerEvroTixBindPhone(string phoneNumber, string phoneCode, string newPass)
	{
		isHaveTryHTTPRequest = true;
		HTTPRequestType = ConnectionHTTPType.EvroTixBindPhone;
		storeNewUserPass = newPass;
		storeUserInfo.userPhoneCode = phoneCode;
		storeUserInfo.userPhoneNumber = phoneNumber;
	}

	/// <summary>
	/// On other branches the transaction id and data are not stored.
	/// </summary>
	public bool triggerEvroTixIosPayMoney(string transctionId, string transctionData)
	{
		if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) {
			isHaveTryHTTPRequest = true;
			storeTransctionId = transctionId;
			storeTransctionData = transctionData;
			HTTPRequestType = ConnectionHTTPType.EvroTixIosPayMoney;
			return true;
		}
		return false;
	}

	public bool triggerEvroTixFastRegister(string phoneNumber, string phoneCode, string userPass)
	{
		if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) {
			storeUserInfo.userPhoneNumber = phoneNumber;
			storeUserInfo.userPhoneCode = phoneCode;
			storeUserInfo.userPass = userPass;
			isHaveTryHTTPRequest = true;
			HTTPRequestType = ConnectionHTTPType.EvroTixFastRegister;
			return true;
		}
		return false;
	}

	public bool triggerEvroTixNormalRegister(string userName, string userIdCard, string userEmail, string phoneNumber, string phoneCode, string userPass, string nickName)
	{
		if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) {
			storeNickName = nickName;
			storeUserInfo.userPhoneNumber = phoneNumber;
			storeUserInfo.userPhoneCode = phoneCode;
			storeUserInfo.userPass = userPass;
			storeUserInfo.userName = userName;
			storeUserInfo.userIdCard = userIdCard;
			storeUserInfo.userEmail = userEmail;
			isHaveTryHTTPRequest = true;
			HTTPRequestType = ConnectionHTTPType.EvroTixNormalRegister;
			return true;
		}
		return false;
	}

	public bool triggerEvroTixLogin(string userName, string userPass, LoginPlatType type = LoginPlatType.EvroTix, string nickName = null)
	{
		if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) {
			// For SMS login, the userName argument carries the phone number and userPass the phone
			// code; other types store the name and a URL-escaped password.
			if (type == LoginPlatType.SMS) {
				storeUserInfo.userPhoneCode = userPass;
				storeUserInfo.userPhoneNumber = userName;
			} else {
				storeUserInfo.userName = userName;
				storeUserInfo.userPass = UnityEngine.WWW.EscapeURL(userPass);
			}
            storeUserInfo.userNickName = nickName;
			isHaveTryHTTPRequest = true;
			storePlatType = type;
			// Clears both flags, so the previous token and user info no longer count until a login
			// is confirmed again.
			isHaveUserInfo = false;
			isHaveToken = false;
			HTTPRequestType = ConnectionHTTPType.Login;
			return true;
		}
		return false;
	}

    public void triggerEvroTixLoginPC()
    {
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.LoginPC;
    }

    public bool triggerSelteLorLogin(string userName, string userPass, LoginPlatType type = LoginPlatType.SelteLorVisitor, string nickName = null)
	{
		if (GameCenter.IsNowBranch (BranchIdentifier.SelteLor)) {
			storeUserInfo.userPass = userPass;
			storeUserInfo.userName = userName;
            storeUserInfo.userNickName = nickName;
			isHaveTryHTTPRequest = true;
			storePlatType = type;
			isHaveUserInfo = false;
			isHaveToken = false;
			HTTPRequestType = ConnectionHTTPType.Login;
			return true;
		}
		return false;
	}

    public bool triggerTortezaLogin(string userName, string userPass, LoginPlatType type = LoginPlatType.TortezaVisitor, string nickName = null)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.Torteza))
        {
            storeUserInfo.userPass = userPass;
            storeUserInfo.userName = userName;
            storeUserInfo.userNickName = nickName;
            isHaveTryHTTPRequest = true;
            storePlatType = type;
            isHaveUserInfo = false;
            isHaveToken = false;
            HTTPRequestType = ConnectionHTTPType.Login;
            return true;
        }
        return false;
    }
    
    public bool triggerEvroTixNeedSMSLogin(bool isOperated = false)
	{
		if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) {
			isHaveToken = false;
			isHaveUserInfo = false;
			// Sets the need-SMS flag unless isOperated is true, in which case it clears it; token
			// and user info are dropped either way.
			isEvroTixNeedSMSLogin = (isOperated) ? false : true;
			return true;
		}
		return false;
	}

	public bool triggerEvroTixModifyLoginPassword(string oldPass, string newPass)
	{
		if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) {
			storeOldUserPass = oldPass;
			storeNewUserPass = newPass;
			isHaveTryHTTPRequest = true;
			HTTPRequestType = ConnectionHTTPType.EvroTixModifyLoginPassword;
			return true;
		}
		return false;
	}

	public bool triggerEvroTixModifySecondPassword(string oldPass, string newPass)
	{
		if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) {
			storeOldUserPass = oldPass;
			storeNewUserPass = newPass;
			isHaveTryHTTPRequest = true;
			HTTPRequestType = ConnectionHTTPType.EvroTixModifySceondPassword;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Copies storeNewUserPass, set by the modify triggers, into the stored password without any
	/// check.
	/// </summary>
	public void triggerFinishModifyLoginPassword()
	{
		storeUserInfo.userPass = storeNewUserPass;
	}

	public bool triggerEvroTixChangeNickName(string newNickName)
	{
		if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) {
			isHaveTryHTTPRequest = true;
			HTTPRequestType = ConnectionHTTPType.EvroTixChangeNickName;
			storeUserInfo.userNickName = newNickName;
			return true;
		}
		return false;
	}

	/// <summary>
	/// No branch check is made; the fast overload sends RegisterFast and the longer one
	/// RegisterNormal.
	/// </summary>
	public void triggerRegisterUser(string phoneNumber, string userPass, string phoneCode)
	{
		storeUserInfo.userPhoneNumber = phoneNumber;
		storeUserInfo.userPass = userPass;
		storeUserInfo.userPhoneCode = phoneCode;
		isHaveTryHTTPRequest = true;
		HTTPRequestType = ConnectionHTTPType.RegisterFast;
	}

	public void triggerRegisterUser(string userName, string phoneNumber, string userIdCard, string userEmail, string userPass, string phoneCode)
	{
		storeUserInfo.userName = userName;
		storeUserInfo.userPhoneNumber = phoneNumber;
		storeUserInfo.userIdCard = userIdCard;
		storeUserInfo.userEmail = userEmail;
		storeUserInfo.userPass = userPass;
		storeUserInfo.userPhoneCode = phoneCode;
		isHaveTryHTTPRequest = true;
		HTTPRequestType = ConnectionHTTPType.RegisterNormal;
	}

	/// <summary>
	/// Confirming only clears isToChangeNickName and keeps storeNickName; otherwise the flag is set
	/// and nickName replaces the stored nickname.
	/// </summary>
	public void triggerRigisterWithNickName(string nickName = null, bool isConfirm = false)
	{
		if (isConfirm) {
			isToChangeNickName = false;
		} else {
			isToChangeNickName = true;
			storeNickName = nickName;
		}
	}

	/// <summary>
	/// Records the offline target; triggerFinishOfflineConnect later clears isOnOffline but leaves
	/// state and scene.
	/// </summary>
	public void triggerOffline(SystemSceneType state,SceneDetailType scene = SceneDetailType.PVENewbie, bool isPvp = false)
	{
		isOnOffline = true;
		offlineState = state;
		isOfflinePvpScene = isPvp;
		offlineScene = scene;
	}

	/// <summary>
	/// Keeps credentials in storeUserName and storeUserPass, which are separate from storeUserInfo,
	/// and marks a user-info attempt as in progress.
	/// </summary>
	public void triggerBeforeLogin(string username, string password, LoginPlatType platType, bool isRegister)
	{
		storeUserName = username;
		storeUserPass = password;
		isHaveUserInfo = false;
		isHaveToken = false;
		isHaveTryUserInfo = true;
		storePlatType = platType;
		isToRegister = isRegister;
	}

	public void triggerLoginTryLoginFail()
	{
		isHaveTryUserInfo = false;
		isHaveUserInfo = false;
		isHaveToken = false;
	}

	/// <summary>
	/// A loginname of "-1" leaves the stored user name unchanged. The visitor and WeChat flags are
	/// derived from storePlatType, which the earlier login trigger set.
	/// </summary>
	public void triggerConfirmLogin(LoginServerStatus status)
	{
		storeToken = status.token;
		storeServer = new ServerInfo (status.info);
		isHaveToken = true;
		isHaveUserInfo = true;
		isHaveTryUserInfo = false;
		isToRegister = false;
		if(status.loginname != "-1")
		{
			storeUserInfo.userName = status.loginname;
		}
        storeUserInfo.userPuid = status.puid;
		storeLoginIP = status.loginip;

        // This overload filters on the server's ipcheck value "1"; the other one checks the login
        // IP against GameCenter's filter pool.
        if (status.ipcheck == "1")
        {
            // 设置IP检查
            GameCenter.SetAttributeForFilteredIP();
        }

        if (storePlatType == LoginPlatType.Visitor || storePlatType == LoginPlatType.SelteLorVisitor || storePlatType == LoginPlatType.TortezaVisitor)
        {
            isVisitorLogin = true;
        }
        else
        {
            isVisitorLogin = false;
        }

        if(storePlatType == LoginPlatType.WeChat)
        {
            isWechatLogin = true;
        }
        else
        {
            isWechatLogin = false;
        }
    }

    /// <summary>
    /// Unlike the status overload, this one stores the given ServerInfo as is and leaves userPuid
    /// untouched.
    /// </summary>
    public void triggerConfirmLogin(string token, ServerInfo server, string loginname, string loginIP = "0,0,0,0")
    {
        storeToken = token;
        storeServer = server;
        isHaveToken = true;
        isHaveUserInfo = true;
        isHaveTryUserInfo = false;
        isToRegister = false;
        if (loginname != "-1")
        {
            storeUserInfo.userName = loginname;
        }
        storeLoginIP = loginIP;

        if(GameCenter.IsIPInFilterPool(storeLoginIP))
        {
            // 设置IP检查
            GameCenter.SetAttributeForFilteredIP();
        }

        if (storePlatType == LoginPlatType.Visitor || storePlatType == LoginPlatType.SelteLorVisitor || storePlatType == LoginPlatType.TortezaVisitor)
        {
            isVisitorLogin = true;
        }
        else
        {
            isVisitorLogin = false;
        }

        if (storePlatType == LoginPlatType.WeChat)
        {
            isWechatLogin = true;
        }
        else
        {
            isWechatLogin = false;
        }
    }

    /// <summary>
    /// Drops the token and clears the pending request flag; the error defaults to TOKEN_TIME_OUT
    /// and the text to null.
    /// </summary>
    public void triggerTokenTimeout(ErrorDefine error = ErrorDefine.TOKEN_TIME_OUT, string errorText = null)
	{
		storeError = error;
		storeErrorText = errorText;
		storeToken = null;
		isHaveToken = false;
		isHaveTryHTTPRequest = false;
	}

	public void triggerFinishOfflineConnect()
	{
		if (isOnOffline) {
			isOnOffline = false;
		}
	}

    public void triggerEvroTixLoginFromMobile(string clientId)
    {
        storeScanClientId = clientId;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixLoginFromMobile;
    }

    public void triggerEvroTixTencentPayMoney(string json)
    {
        storeJson = json;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixTencentPayMoney;
    }

    public void triggerEvroTixUnionGoodsGetStatus()
	{
		isHaveTryHTTPRequest = true;
		HTTPRequestType = ConnectionHTTPType.EvroTixUnionGoodsGetStatus;
	}

	public void triggerEvroTixUnionGoodsGetGoods()
	{
		isHaveTryHTTPRequest = true;
		HTTPRequestType = ConnectionHTTPType.EvroTixUnionGoodsGetGoods;
	}

	/// <summary>
	/// Overwrites storeGoodsId with the goods' iOS item id and keeps payType as its int value.
	/// </summary>
	public void triggerEvroTixUnionGoodsGetOrder(UnionGoodsInfo goods, UnionGoodsPayType payType)
	{
		storeUnionGoodsId = goods.goodsId;
		storeGoodsId = goods.iosItemId;
		storePayType = (int)payType;
		isHaveTryHTTPRequest = true;
		HTTPRequestType = ConnectionHTTPType.EvroTixUnionGoodsGetOrder;
	}

    /// <summary>
    /// Needs commandLineArgs and storeUserInfo to exist. GetCommandLineArgKey turns each argument
    /// into a key and, through target, its value; unnamed values go to otherArgs.
    /// </summary>
    public void triggerStartWithCommandLineArgs(string[] args)
    {
        foreach(string arg in args)
        {
            string target = arg;
            CommandLineArgsKey key = GameCenter.GS.GetCommandLineArgKey(arg, out target);
            switch (key)
            {
                case CommandLineArgsKey.UnNamed:
                    commandLineArgs.AddArgs(target);
                    break;
                case CommandLineArgsKey.UserName:
                    commandLineArgs.userName = target;
                    storeUserInfo.userName = target;
                    break;
                case CommandLineArgsKey.UserSign:
                    // On the EvroTix branch the sign arrives Base64-encoded and is decoded here;
                    // other branches store it as given.
                    if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
                    {
                        commandLineArgs.userSign = Zalretec.EncryptIssue.Base64Decrypt(target, 0);
                    }
                    else
                    {
                        commandLineArgs.userSign = target;
                    }
                    break;
                case CommandLineArgsKey.LoginType:
                    // Maps numeric codes to login types, for example "2" to SMS; an unlisted code
                    // leaves logintype unchanged.
                    switch(target)
                    {
                        case "0":
                            commandLineArgs.logintype = LoginPlatType.EvroTix;
                            break;
                        case "1":
                            commandLineArgs.logintype = LoginPlatType.WechatCode;
                            break;
                        case "2":
                            commandLineArgs.logintype = LoginPlatType.SMS;
                            break;
                        case "3":
                            commandLineArgs.logintype = LoginPlatType.WeChat;
                            break;
                        case "4":
                            commandLineArgs.logintype = LoginPlatType.QQ;
                            break;
                        case "201":
                            commandLineArgs.logintype = LoginPlatType.AppScan;
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void triggerSollaRenGetAuth(LoginPlatType type)
    {
        storePlatType = type;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.SollaRenGetAuth;
    }

    public void triggerSollaRenQueryAuth(string token)
    {
        storeSollaRenAuthToken = token;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.SollaRenQueryAuth;
    }

    /// <summary>
    /// Stores the open id as the user name and the token as the password, with the nickname
    /// URL-escaped; no branch check is made.
    /// </summary>
    public void triggerSollaRenAuthLogin(LoginPlatType type, string openId, string token, string nickName)
    { 
            storeUserInfo.userName = openId;
            storeUserInfo.userPass = token;
            storeUserInfo.userNickName = UnityEngine.WWW.EscapeURL(nickName);
            isHaveTryHTTPRequest = true;
            storePlatType = type;
            isHaveUserInfo = false;
            isHaveToken = false;
            HTTPRequestType = ConnectionHTTPType.Login;
    }

    /// <summary>
    /// Casts info.authType to LoginPlatType and forwards to the four-argument overload.
    /// </summary>
    public void triggerSollaRenAuthLogin(LocalAuthInfo info)
    {
        triggerSollaRenAuthLogin((LoginPlatType)info.authType, info.userOpenId, info.accessTonken, info.userNickName);
    }
}

[Serializable]
public class FireStatus
{
	public FireAmmoType nextShoot;
	public bool isAutoFire;
	public bool isLockFish;
	public string lockFishId;
	public bool isRageFire;
	public float rageDuration;
	public float lockDuration;
	public float autoDuration;
	public TorpedoType torpedoType = TorpedoType.Level1;
	public float fireRate = 4f;
}

[Serializable]
public class LoginInterfaceSetting
{
	public bool isActiveGuestLogin;
	public bool isActiveWeixinLogin;
	public bool isActiveNormalRegister;
	public bool isActiveFastRegister;
	public bool isActiveQQLogin;
}

[Serializable]
public class OrderCheckStatus
{
	/// <summary>
	/// Keeps both the order id and the iOS order id with a retry counter, amount and pay type;
	/// OrderCheckStatusList wraps an array of these in one serializable object.
	/// </summary>
	public string order;
	public string iosOrder;
	public int retryCount;
	public string userId;
	public int amount;
	public int payType;
}

[Serializable]
public class OrderCheckStatusList
{
	public OrderCheckStatus[] list;
}
