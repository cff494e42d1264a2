/*
 * Runs the login part of a state machine owned by GC: GC calls these Enter, Update and Exit
 * handlers for each login state. Idle shows the login UI and waits until a request is flagged.
 * GetGameServer then races an HTTP request against a 5-second timeout coroutine and parses the
 * reply according to the request type. On success, ConnectToServer opens the game socket with its
 * own timeout. LoginUser sends the token and waits until the user and items are ready.
 * GC.loginRetryCount is shared by the HTTP retries and the socket retries, and each success resets
 * it to 1.
 */
using UnityEngine;
using System.Collections;

public class GameControlOnLogin : MonoBehaviour
{
	/// <summary>
	/// State controller whose setState, resetState and executeStateExit drive the flow; its
	/// loginRetryCount, loginServerHasResponsed and loginServerResponse fields are shared with
	/// these handlers.
	/// </summary>
	public GameControl GC;

	/// <summary>
	/// Set only after the version check passes, or at once on other branches; later entries to Idle
	/// then just show the login UI.
	/// </summary>
	private bool readyForShowLogin;
	/// <summary>
	/// Both coroutines are kept so each can cancel the other: a timeout stops the HTTP request, and
	/// a handled response stops the timeout.
	/// </summary>
	private IEnumerator httpCoroutine;
	private IEnumerator timeoutCoroutine;
	/// <summary>
	/// Seconds spent in ConnectToServer, built from Time.deltaTime and reset on each entry; the
	/// HTTP timeout coroutine waits its own literal 5 seconds and does not use connectionTimeOut.
	/// </summary>
	private float connectionTime;
	private float connectionTimeOut = 5.0f;
	
	public void onStateLoginIdleEnter ()
	{
		// Stops the order-list and user-item checks while logged out.
		GameCenter.TIMER.StopCheckOrderList();
		GameCenter.TIMER.StopCheckUserItem ();
		
		GameCenter.IsShowedPromoEventsAfterStart = false;//初始化后重置

		// A later return to Idle skips the command-line and version checks.
		if (readyForShowLogin) {
			GameCenter.UILOGIN.ShowLogin ();
			if (!GameCenter.IsNowFork (ForkIdentifier.OriginalVersion)) {
				GameCenter.NotifyForkLoginReady ();
			}
		} else {
			// Command-line login triggers the PC login straight from the args. Any exception puts
			// the state in PCLoginFail and shows a box whose confirm action quits. The return
			// leaves readyForShowLogin false, so the next Idle entry takes this path again.
			if (GameCenter.GS.DebugSetting.IsTestCommandLineLogin) {
				try {
					GameCenter.SystemConnectionStatus.triggerStartWithCommandLineArgs(GameCenter.GS.DebugSetting.commandLineArgs);
					GameCenter.SystemConnectionStatus.triggerEvroTixLoginPC();
				} catch (System.Exception e) {
					Debug.Log("[GAMECONTROL] Base64 Decode Fail! :: " + e.ToString());
					GC.setState(SystemLoginStatus.PCLoginFail);
					GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PCLoginDecodeFail"),Application.Quit,GameCenter.DD.GetText("T_NormalAlert"),"确定");
				}
				return;
			}

			if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) {
				Debug.Log ("[GAMECONTROL] Android Check Version! ");
				// Versions are compared as integers: "12" against "9" gives 12 > 9 and blocks
				// login, while a string comparison would put "9" after "12".
				int updateVer = int.Parse (GameCenter.NewGameVersion);
				int nowVer = int.Parse (GameCenter.NowGameVersion);
				Debug.Log ("[GAMECONTROL] Android Version Now : " + nowVer + " Version New : " + updateVer );
				if (updateVer > nowVer) {
					// The newer-version box quits the app on confirm, and readyForShowLogin stays
					// false, so the login UI is never shown.
					GameCenter.ALERT.CreatWarningBox (GameCenter.DD.GetText ("S_LessVersion"),Application.Quit,GameCenter.DD.GetText ("T_NormalAlert"),"确定");
				} else {
					readyForShowLogin = true;
					GameCenter.UILOGIN.ShowLogin ();
					if (!GameCenter.IsNowFork (ForkIdentifier.OriginalVersion)) {
						GameCenter.NotifyForkLoginReady ();
					}
				}
			} else {
				readyForShowLogin = true;
				GameCenter.UILOGIN.ShowLogin ();
			}
			Debug.Log("[GAMECONTROL] Self MID : " + GameCenter.NowBranchSetting.GetServerSetting("Mid") + " SID : "  + GameCenter.NowBranchSetting.GetServerSetting("Sid") );
		}
	}
	
	/// <summary>
	/// isHaveTryHTTPRequest is also set by the retry paths below, so a retry re-enters
	/// GetGameServer. The count restarts at 1 for a fresh attempt.
	/// </summary>
	public void onStateLoginIdleUpdate()
	{
		if(GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest)
		{
			GC.setState(SystemLoginStatus.GetGameServer);
			GC.loginRetryCount = 1;
		}
	}
	
	/// <summary>
	/// Same as Idle, so a failed command-line login can be retried from PCLoginFail.
	/// </summary>
	public void onStateLoginPcLoginFailUpdate()
	{
		if(GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest)
		{
			GC.setState(SystemLoginStatus.GetGameServer);
			GC.loginRetryCount = 1;
		}
	}
	
	public void onStateLoginLowVersionEnter()
	{
		Debug.Log ("Low Version");
	}

	public void onStateLoginGetGameServerEnter()
	{
		// Both coroutines start together; whichever finishes first stops the other.
		httpCoroutine = GC.GCHTTP.EvroTixHTTPRequest();
		timeoutCoroutine = onLoginServerTimeOut ();
		
		StartCoroutine (httpCoroutine);
		StartCoroutine (timeoutCoroutine);
	}
	
	public void onStateLoginGetGameServerUpdate()
	{	
		// Nothing happens until the response flag is set; the flag is cleared at the end so each
		// response is handled once.
		if(GC.loginServerHasResponsed)
		{
			if (GC.loginServerResponse != null) {
				try {
					// Login and LoginPC replies carry a status where 0 means success and any other
					// value goes to the error mapping.
					if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.Login || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.LoginPC) {//登陆标准
				LoginServerStatus status = JsonUtility.FromJson<LoginServerStatus>(GC.loginServerResponse);

				if(status.status == 0)
				{
					onLoginServerLoginSuccess(status);
				}
				else
				{
					onLoginServerLoginFail (status);
				}}
					else if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenGetAuth) {
						Hashtable response = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
						string url = (string)response["url"];
						string token = (string)response["token"];
						int responseStatus = System.Convert.ToInt32(response["status"]);
						if (responseStatus == 0) {
							GC.setState(SystemLoginStatus.GetGameServer);
							Application.OpenURL(url);
							GameCenter.SystemConnectionStatus.triggerSollaRenQueryAuth(token);
						}
					} else if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenQueryAuth) {
						Hashtable response = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
						int responseStatus = System.Convert.ToInt32(response["status"]);
						if (responseStatus == 0) {
							//login
							Hashtable objectResult = (Hashtable)response["obj"];
							string gotAccessToken = (string)objectResult["accessToken"];
							int gotValidDelay = System.Convert.ToInt32(objectResult["expiresIn"]);
							string gotUserNickName = (string)objectResult["nickName"];
							string gotUserUniqueId = (string)objectResult["platUniqueId"];
							System.DateTime nowTime = System.DateTime.Now;
							// Expiry is local time plus expiresIn: at 10:00 with expiresIn 7200 it
							// becomes 12:00, stored through DateTime.ToString in the current
							// culture's format.
							System.DateTime validUntil = nowTime.AddSeconds(gotValidDelay);
							LocalAuthInfo newAuthInfo = new LocalAuthInfo((int)GameCenter.SystemConnectionStatus.storePlatType,gotUserUniqueId,gotAccessToken,validUntil.ToString(),gotUserNickName);
							GameCenter.GotSollaRenAuthLogin(newAuthInfo);

							GC.setState(SystemLoginStatus.GetGameServer);
							GameCenter.SystemConnectionStatus.triggerSollaRenAuthLogin(newAuthInfo);
						} else if (responseStatus == -3) {
							GC.setState(SystemLoginStatus.GetAuth);
							// The coroutine is started by name, so the string must match the
							// method onRetryQueryAuth.
							StartCoroutine("onRetryQueryAuth");
						} else {
							ErrorDefine authLoginError = ErrorDefine.SYSTEM;
							switch(responseStatus)
							{
							case -5:
								authLoginError = ErrorDefine.LOGIN_AUTH_FAIL;
								break;
							default:
								authLoginError = ErrorDefine.LOGIN_AUTH_TIMEOUT;
								break;
							}
							GC.setState(SystemLoginStatus.Idle);
							GameCenter.UserOnErrorRespones(NetMessageType.Login,authLoginError,true);
						}
					} else {//判断是否登陆错误
				// Other request types, such as registration, report their response text through
				// UserOnErrorRespones on both success and failure, then return to Idle or
				// PCLoginFail.
				HttpServerResponse responseFromJson = JsonUtility.FromJson<HttpServerResponse>(GC.loginServerResponse);
				HttpResponse response = new HttpResponse(responseFromJson);
						Debug.Log (response.type + " : " + response.responseText);
						// A registered nickname goes out after the next login (LoginUser state).
						if (response.success && response.type == ConnectionHTTPType.EvroTixNormalRegister) {
							GameCenter.SystemConnectionStatus.triggerRigisterWithNickName(GameCenter.SystemConnectionStatus.storeNickName);
						}
				GameCenter.UserOnErrorRespones(response.type,response.responseText);
						if (GameCenter.GS.DebugSetting.IsTestCommandLineLogin) {
							//全平台在即定情况下 重试
							GC.setState(SystemLoginStatus.PCLoginFail);
						} else {
				GC.setState(SystemLoginStatus.Idle);
						}
					}
				} catch (System.Exception e) {
				// Malformed JSON, missing keys or failed casts in any branch are treated like a
				// server that did not answer and go through the retry count.
				Debug.Log("[GAMECONTROL] Server Response Server Down!  " + e.ToString());
					onLoginServerResponseFail();
				}
			} else {
			Debug.Log ("[GAMECONTROL] Server Response Nothing!");
				onLoginServerResponseFail();
			}
			// Runs after every handled response: clears the flag and resets GetGameServer. The
			// timeout is stopped so it cannot queue a retry after a reply already came back.
			GC.loginServerHasResponsed = false;
			GC.resetState(SystemLoginStatus.GetGameServer);
			StopCoroutine(timeoutCoroutine);
		}
	}

	/// <summary>
	/// Waits one second, queries again with the stored token, and returns to GetGameServer so
	/// Update handles the next reply.
	/// </summary>
	IEnumerator onRetryQueryAuth()
	{
		yield return new WaitForSeconds(1.0f);
		GameCenter.SystemConnectionStatus.triggerSollaRenQueryAuth(GameCenter.SystemConnectionStatus.storeSollaRenAuthToken);
		GC.setState(SystemLoginStatus.GetGameServer);
		yield break;
	}

	/// <summary>
	/// After 5 seconds the HTTP request is stopped. With LoginMaxRetryCount 3, counts 1 and 2 retry
	/// and count 3 gives up, which makes three attempts. Giving up reports LOGIN_SERVER_ERROR and
	/// ends in PCLoginFail for LoginPC or Idle otherwise; the last setState decides.
	/// </summary>
	IEnumerator onLoginServerTimeOut()
	{
		yield return new WaitForSeconds(5.0f);
		Debug.Log ("[GAMECONTROL] Login Server Timeout On Count : " + GC.loginRetryCount);
		StopCoroutine(httpCoroutine);
		if(GC.loginRetryCount >= GameCenter.GS.LoginMaxRetryCount)
		{
			GameCenter.SystemConnectionStatus.triggerHttpRequestDone();
			GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType,GameCenter.DD.GetErrorText(ErrorDefine.LOGIN_SERVER_ERROR));
			GC.setState(SystemLoginStatus.Idle);
			GC.resetState(SystemLoginStatus.GetGameServer);
			if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.LoginPC) {
				GC.setState(SystemLoginStatus.PCLoginFail);
			} else {
				GC.setState(SystemLoginStatus.Idle);
			}
		}
		else
		{
			// Retrying clears any stale response, raises the count and flags a new request before
			// re-entering GetGameServer.
			GC.loginServerHasResponsed = false;
			GC.resetState(SystemLoginStatus.GetGameServer);
			GC.loginRetryCount +=1;
			GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest = true;
			GC.setState(SystemLoginStatus.GetGameServer);
		}
	}

	/// <summary>
	/// Uses the same retry rule as the timeout but reports LOGIN_SERVER_DOWN; the HTTP coroutine
	/// has already returned, so nothing is stopped.
	/// </summary>
	void onLoginServerResponseFail()
	{
		Debug.Log ("[GAMECONTROL] Login Server Fail On Count : " + GC.loginRetryCount);
		if(GC.loginRetryCount >= GameCenter.GS.LoginMaxRetryCount)
		{
			GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType,GameCenter.DD.GetErrorText(ErrorDefine.LOGIN_SERVER_DOWN));
			if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.LoginPC) {
				GC.setState(SystemLoginStatus.PCLoginFail);
			} else {
				GC.setState(SystemLoginStatus.Idle);
			}
		}
		else
		{
			GC.loginRetryCount +=1;
			GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest = true;
			GC.setState(SystemLoginStatus.GetGameServer);
		}
	}

	void onLoginServerLoginSuccess(LoginServerStatus status)
	{
		Debug.Log("[GAMECONTROL] Client IP : " + status.loginip);
		GameCenter.SystemConnectionStatus.triggerConfirmLogin(status);
		// The count goes back to 1 so the socket retries in ConnectToServer start fresh.
		GC.setState(SystemLoginStatus.ConnectToServer);
		GC.loginRetryCount = 1;
	}

	void onEvroTixPCLoginFail(string desc)
	{
		GC.setState(SystemLoginStatus.PCLoginFail);
		// The server description, or empty text, is appended to the localized message; confirming
		// quits the app.
		GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PCLoginFail") +" " + desc,Application.Quit,GameCenter.DD.GetText("T_NormalAlert"),"确定");
	}

	void onLoginServerLoginFail(LoginServerStatus status)
	{
		// A command-line login skips the mapping and goes straight to the quit box.
		if (GameCenter.GS.DebugSetting.IsTestCommandLineLogin) {
			onEvroTixPCLoginFail(status.desc);
			return;
		}
		Debug.Log ("[GAMECONTROL] Server Response For HTTP Login :: " + status.status);
		ErrorDefine errorDef;
		NetMessageType responseType = NetMessageType.LoginServer;
		bool isExplicit = false;
		bool isDefault = true;
		// -7 and -20 show the server's own desc, or a local fallback when it is empty. -11 and -12
		// are reported as registration errors. -30 asks for SMS login with isDefault false.
		// Unknown codes become SYSTEM.
		switch (status.status) {
			case -3:
				errorDef = ErrorDefine.LOGIN_NAME_PASS_MISSMATCH;
				break;
			case -5:
				errorDef = ErrorDefine.LOGIN_WRONG_FIRST_WARNING;
				break;
			case -6:
				errorDef = ErrorDefine.LOGIN_WRONG_SECOND_WARNING;
				break;
			case -7:
				errorDef = ErrorDefine.LOGIN_EVROTIX_ERROR;
				isExplicit = true;
				break;
			case -11:
				errorDef = ErrorDefine.REGISTER_SAME_NAME;
				responseType = NetMessageType.LoginServerRegister;
				break;
			case -12:
				errorDef = ErrorDefine.REGISTER_PASSWORD_LENGTH;
				responseType = NetMessageType.LoginServerRegister;
				break;
			case -20:
				errorDef = ErrorDefine.LOGIN_EVROTIX_ERROR;
				isExplicit = true;
				break;
			case -30:
				errorDef = ErrorDefine.NEED_SMS_LOGIN;
				isDefault = false;
				break;
			default:
				errorDef = ErrorDefine.SYSTEM;
				break;
		}
		if(isExplicit)
		{
			if(string.IsNullOrEmpty(status.desc))
			{
				status.desc = GameCenter.DD.GetText("S_EvroTixLoginServerError");
			}
			GameCenter.UserOnErrorRespones(responseType,status.desc);
		}
		else
		{
			GameCenter.UserOnErrorRespones(responseType,errorDef,isDefault);
		}
		// Every mapped failure notifies the connection status and returns to Idle.
		GameCenter.SystemConnectionStatus.triggerLoginTryLoginFail();
		GC.setState(SystemLoginStatus.Idle);
	}
	
	public void onStateLoginConnectToServerEnter()
	{
		// A retry count above 1 means earlier attempts failed, so on EvroTix a different game
		// server address is picked: count 2 uses index 0, count 3 uses index 1.
		if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix) && GC.loginRetryCount > 1) {
			GameCenter.SystemConnectionStatus.storeServer.serverHost = GameCenter.NowBranchSetting.GetGameServerAddress(GC.loginRetryCount -2 );
		}
		// connectionTime is reset after StartNet, so each entry gets a full 5-second window.
		GameCenter.POST.StartNet(GameCenter.SystemConnectionStatus.storeServer);
		connectionTime = 0;
	}
	
	public void onStateLoginConnectToServerUpdate()
	{
		connectionTime += Time.deltaTime;
			// This socket timeout shares loginRetryCount with the HTTP login.
			// onLoginServerLoginSuccess reset it to 1, so the first socket timeout makes it 2.
			if (connectionTime >= connectionTimeOut) {
				Debug.Log ("[GAMECONTROL] Game Server Socket Fail On Count : " + GC.loginRetryCount + " On Address : " + GameCenter.SystemConnectionStatus.storeServer.serverHost);
				GC.loginRetryCount += 1;
				// With SocketMaxRetryCount 3: after success the count is 1, and timeouts raise it
				// to 2 and then 3, which retry. The next timeout makes it 4, which is greater than
				// 3 and gives up with SOCKET_SERVER_TIMEOUT.
				if (GC.loginRetryCount > GameCenter.GS.SocketMaxRetryCount) {
					GC.setState (SystemLoginStatus.Idle);
					GameCenter.UserOnErrorRespones (NetMessageType.TokenLogin, GameCenter.DD.GetErrorText (ErrorDefine.SOCKET_SERVER_TIMEOUT));
				}
				GC.resetState (SystemLoginStatus.ConnectToServer);
			}
		else 		if (GameCenter.POST.GetNetStatus ()) {
			// Leaving through executeStateExit runs onStateLoginConnectToServerExit, which moves
			// the state to LoginUser.
			GC.executeStateExit (SystemLoginStatus.ConnectToServer);//退出ConnectToServer会执行GC.setState(SystemLoginStatus.LoginUser)
		}
	}
	
	//在此检查点以退出登到方式进入退出状态逻辑
	public void onStateLoginConnectToServerExit()
	{
		GC.setState (SystemLoginStatus.LoginUser);
	}
	
	//Socket登录
	public void onStateLoginLoginUserEnter()
	{
		// Sends the stored token and device type as a TokenLogin message over the socket that
		// ConnectToServer opened.
		GameCenter.POST.MsgOut(NetMessageType.TokenLogin,GameCenter.SystemConnectionStatus.storeToken,GameCenter.SystemConnectionStatus.storeDeviceType);
		connectionTime = 0;
	}
	
	public void onStateLoginLoginUserUpdate()
	{
		// Waits for both the login and the item data before leaving. If none of the three checks
		// matches, it keeps waiting, with no timeout in this state.
		if(GameCenter.userLogined && GameCenter.userItemInited)
		{
			if(GameCenter.SystemConnectionStatus.isToChangeNickName)
			{
				// A nickname kept from registration is sent with the current avatar id before the
				// scene change.
				GameCenter.POST.MsgOut(NetMessageType.UserInfoUpdate,GameCenter.SystemConnectionStatus.storeNickName,GameCenter.NowUser.userAvatorId);
				GameCenter.SystemConnectionStatus.triggerRigisterWithNickName(null,true);
			}
			GC.executeStateExit(SystemLoginStatus.LoginUser);//退出后会进入登陆场景
			GC.resetState(SystemLoginStatus.LoginUser);
		}
		else if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin)
		{
			GC.setState(SystemLoginStatus.Idle);
			GameCenter.SystemConnectionStatus.triggerEvroTixNeedSMSLogin(true);
			GameCenter.UserOnErrorRespones(NetMessageType.LoginServer,ErrorDefine.NEED_SMS_LOGIN,false);
			GC.resetState(SystemLoginStatus.LoginUser);
		}
		else if(!GameCenter.SystemConnectionStatus.isHaveToken)
		{
			if(GameCenter.GS.DebugSetting.IsTestCommandLineLogin)
			{
				onEvroTixPCLoginFail(string.Empty);
				return;
			}
			GC.setState(SystemLoginStatus.Idle);
			// An expired token shows the defined TOKEN_TIME_OUT error; any other token loss shows
			// the stored error text.
			if(GameCenter.SystemConnectionStatus.storeError == ErrorDefine.TOKEN_TIME_OUT)
			{
				GameCenter.UserOnErrorRespones(NetMessageType.LoginServer,ErrorDefine.TOKEN_TIME_OUT,true);
			}
			else
			{
				GameCenter.UserOnErrorRespones(NetMessageType.LoginServer,GameCenter.SystemConnectionStatus.storeErrorText);
			}
			GC.resetState(SystemLoginStatus.LoginUser);
		}
	}
	
	//进入场景!
	public void onStateLoginLoginUserExit()
	{
		// Reconnecting after going offline restores the earlier scene, except a PvP game scene,
		// which returns to Lobby; a fresh login goes to Lobby.
		GC.onStatusOffline = false;
		if(GameCenter.SystemConnectionStatus.isOnOffline)
		{
			GameCenter.SystemConnectionStatus.isOnOffline = false;
			if(GameCenter.SystemConnectionStatus.offlineState == SystemSceneType.Game && GameCenter.SystemConnectionStatus.isOfflinePvpScene)
			{
				//退出时依然是pvp，应该回到大厅
				GameCenter.NowSceneType = SystemSceneType.Lobby;
			}
			else
			{
				GameCenter.NowSceneType = GameCenter.SystemConnectionStatus.offlineState;
				GameCenter.NowDetailSceneType = GameCenter.SystemConnectionStatus.offlineScene;
			}
			GameCenter.SystemConnectionStatus.triggerFinishOfflineConnect();
		}
		else
		{
			GameCenter.NowSceneType = SystemSceneType.Lobby;
		}
		// Local auth status is read only on the EvroTix original fork and on Sollaren.
		if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.IsNowFork(ForkIdentifier.OriginalVersion))
		{
			GameCenter.GetLocalAuthStatus();//需要监测是否存在本地的SMS登陆接口
		}
		if(GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
		{
			GameCenter.GetLocalAuthStatus();//需要监测是否存在本地的token
		}
		// Leaves the login flow: the system status becomes Transfer, then its sub-state is set to
		// Init.
		GC.setState(SystemStatus.Transfer);
		GC.setState(SystemTransferStatus.Init);
	}
}
