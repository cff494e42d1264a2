/*
 * Drives one simulated client through a string-keyed state machine. Startup picks an ID,
 * LoginServer runs an HTTP login, and the following states open a socket, log in with the returned
 * token, enter a scene and then shoot repeatedly. The Start coroutine runs the current state every
 * frame. Each state's enter handler sends a request and its update polls a flag or the connection
 * before calling exitState, whose registered exit handler sets the next state. Every 30 seconds
 * reStart sends a client that is not in game, or whose connection is down, back to login.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class DroidControl : MonoBehaviour {
	public bool isUsingFixedUUID = true;
	public string myUUID = "TestBankUser002";
	public string loginServerAdd = "http://login.example:8388/";
	public int loginPlatType = 3;
	public bool restart = false;
	public DroidStatus myState = DroidStatus.Startup;
	private DroidPostOffice myPostOffice;
	private GameStateControl myStateControl;
	public DroidUserInfo myUserInfo;
	private bool isLoginServerResponsed;
	private string loginServerResponse;
	private string localToken;
	public string loginServerDesc;
	public ServerInfo loginServerInfo;
	public bool isUserLogined;
	public bool isOffline = true;
	public SceneDetailType joinShipType;
	public bool startShoot;
	public float shootDuration;
	public int useGunValue;
	public bool intoShipReady;

	public bool SceneOnFormaiton;
	public DateTime FormationETA;
	private Dictionary<string, string> fishList;
	public List<string> targetList;
	public List<string> bulletList;


	/// <summary>
	/// Cleared while FireOnce waits out shootDuration, which limits firing to one shot per
	/// interval.
	/// </summary>
	private bool weaponCooldowned = true;

	void Awake() {
		initStateControl ();
		myState = DroidStatus.Startup;

		// The first check comes 30 seconds after creation, then every 30 seconds.
		InvokeRepeating ("reStart", 30, 30);
	}

	/// <summary>
	/// States are looked up by the enum's ToString, so the keys registered in initStateControl must
	/// match the enum names.
	/// </summary>
	IEnumerator Start () {
		while (true)
		{
			myStateControl.ExecuteState(myState.ToString());
			yield return null;
		}
	}

	void Update()
	{
		if (restart) {
			restart = false;
			setState (DroidStatus.LoginServer);
		}
	}


	void reStart()
	{
		if (myState != DroidStatus.InGame || !myPostOffice.GetNetStatus ()) {
			setState (DroidStatus.LoginServer);
		}
	}


	void initStateControl()
	{
		myStateControl = new GameStateControl();
		myStateControl.Init();
		myStateControl.AddState(DroidStatus.Startup.ToString(), new GameState(onStartupEnter, null, onStartupExit));
		myStateControl.AddState(DroidStatus.LoginServer.ToString(), new GameState(onLoginServerEnter, onLoginServerUpdate, onLoginServerExit));
		myStateControl.AddState(DroidStatus.ConnectServer.ToString(), new GameState(onConnectServerEnter, onConnectServerUpdate, onConnectServerExit));
		myStateControl.AddState(DroidStatus.GameServer.ToString(), new GameState(onGameServerEnter, onGameServerUpdate, onGameServerExit));
		myStateControl.AddState(DroidStatus.IntoShip.ToString(), new GameState(onIntoShipEnter, onIntoShipUpdate, onIntoShipExit));
		myStateControl.AddState(DroidStatus.InGame.ToString(), new GameState(onInGameEnter, onInGameUpdate, onInGameExit));
	}

	void setState(DroidStatus state)
	{
		myState = state;
		myStateControl.ResetState(state.ToString());
	}

	void exitState(DroidStatus state)
	{
		myStateControl.ExecuteStateExit(state.ToString());
	}

	/// <summary>
	/// onLoginServerUpdate polls isLoginServerResponsed; clearing it first keeps an earlier
	/// response from being handled again.
	/// </summary>
	IEnumerator loginToServer()
	{
		isLoginServerResponsed = false;
		var address = new System.Text.StringBuilder();
		address.Append(loginServerAdd).Append("login?")
			.Append("user_name=").Append(myUUID).Append("&")
			.Append("password=").Append("YOUR_PASSWORD").Append("&")
			.Append("mac=").Append(myUUID).Append("&")
			.Append("plat_type=").Append(loginPlatType).Append("&")
			.Append("nickname=").Append(string.Empty).Append("&")
			.Append("mid=").Append(0).Append("&")
			.Append("sid=").Append(0).Append("&")
			.Append("deviceType=").Append(12).Append("&")
			.Append("version=").Append(115);

		WWW www = new WWW(address.ToString());
		Debug.Log("[DROID] HTTP Send To: " + loginServerAdd + "login");
		yield return www;

		isLoginServerResponsed = true;
		loginServerResponse = www.text;
		Debug.Log("[DROID] HTTP Response length: " + (loginServerResponse == null ? 0 : loginServerResponse.Length));
	}

	void dealLoginResult()
	{
		// A body that is not a JSON object, for example the empty body of a failed HTTP request,
		// counts as a refusal.
		var resultTable = MiniJSON.jsonDecode(loginServerResponse) as Hashtable;
		if (resultTable == null)
		{
			isOffline = true;
			setState(DroidStatus.Idle);
			return;
		}
		loginServerDesc = (string)resultTable["desc"];
		var resultStatus = Convert.ToInt32(resultTable["status"]);
		// Only status 0 counts as a successful login; it supplies the token and the socket host
		// and port.
		if (resultStatus == 0)
		{
			isOffline = false;
			localToken = (string)resultTable["token"];
			var infoTable = (Hashtable)resultTable["info"];
			loginServerInfo = new ServerInfo();
			loginServerInfo.id = "LocalServer";
			loginServerInfo.usingIp = false;
			loginServerInfo.serverHost = (string)infoTable["socketIp"];
			// The port arrives as a string and is parsed here.
			loginServerInfo.port = int.Parse((string)infoTable["socketPort"]);
			// After this, onLoginServerUpdate calls exitState for LoginServer, whose exit handler
			// sets ConnectServer.
			setState(DroidStatus.GameServer);
		}
		else
		{
			isOffline = true;
			setState(DroidStatus.Idle);
		}
	}

	IEnumerator loginServerTimeout()
	{
		yield return new WaitForSeconds(5);
		setState(DroidStatus.Idle);
	}

	void getUserItem()
	{
		if (myPostOffice.GetNetStatus()) {
			myPostOffice.MsgOut(NetMessageType.ItemList);
		}
	}

	#region FirstState

	void onStartupEnter()
	{
		if (!isUsingFixedUUID) {
			myUUID = System.Guid.NewGuid ().ToString ();
		}		
		myPostOffice = gameObject.GetComponent <DroidPostOffice>();
		exitState(DroidStatus.Startup);
	}

	void onStartupExit()
	{
		setState(DroidStatus.LoginServer);
	}

	#endregion

	#region LoginServerState

	void onLoginServerEnter()
	{
		StartCoroutine("loginToServer");
	}

	void onLoginServerUpdate()
	{
		if (isLoginServerResponsed)
		{
			dealLoginResult();
			// A refused login stays Idle until the 30-second restart.
			if (!isOffline)
			{
				exitState(DroidStatus.LoginServer);
			}
		}
	}

	void onLoginServerExit()
	{
		setState(DroidStatus.ConnectServer);
	}

	#endregion

	#region ConnectServerState

	void onConnectServerEnter()
	{
		myPostOffice.StartNet(loginServerInfo);
	}

	void onConnectServerUpdate()
	{
		if (myPostOffice.GetNetStatus())
		{
			exitState(DroidStatus.ConnectServer);
		}
	}

	void onConnectServerExit()
	{
		setState(DroidStatus.GameServer);
	}

	#endregion

	#region GameServerState

	void onGameServerEnter()
	{
		isUserLogined = false;
		myPostOffice.MsgOut(NetMessageType.TokenLogin, localToken, "12");
	}

	void onGameServerUpdate()
	{
		if (isUserLogined)
		{
			myUserInfo.nowGunValue = useGunValue;
			// Runs on every entry to this state; the earlier repeating request is replaced, not added to.
			CancelInvoke ("getUserItem");
			InvokeRepeating ("getUserItem", 0, 10);
			exitState(DroidStatus.GameServer);
		}
	}

	void onGameServerExit()
	{
		setState(DroidStatus.IntoShip);
	}

	#endregion

	#region IntoShipState

	void onIntoShipEnter()
	{
		myPostOffice.MsgOut(NetMessageType.IntoShip, (int)joinShipType);
	}

	void onIntoShipUpdate()
	{
		if (intoShipReady)
		{
			exitState(DroidStatus.IntoShip);
		}
	}

	void onIntoShipExit()
	{
		setState(DroidStatus.InGame);
	}

	#endregion

	#region InGameState

	void onInGameEnter()
	{
		// Fresh lists on every entry drop targets and bullets left over from an earlier session.
		fishList = new Dictionary<string, string>();
		targetList = new List<string>();
		bulletList = new List<string> ();
	}

	void onInGameUpdate()
	{
		// startShoot stays false until FormationEnd is called.
		if (weaponCooldowned && startShoot)
		{
			StartCoroutine(FireOnce());
		}
		// At most one hit is reported per frame, pairing the oldest pending bullet with the most
		// recently added target.
		if (bulletList.Count > 0 && targetList.Count > 0) {
			var bulletId = bulletList [0];
			bulletList.RemoveAt (0);
			myPostOffice.MsgOut (NetMessageType.BulletHit, targetList [0], bulletId);
		}
	}

	void onInGameExit()
	{

	}

	/// <summary>
	/// ids and signList are paired by index, so signList must be at least as long as ids, and each
	/// sign must parse as an int.
	/// </summary>
	public void AddFish(string fishType, string pathId, string[] ids, string[] signList) {
		for (int i = 0; i < ids.Length; i++) {
			AddFish (ids [i], fishType, pathId, int.Parse (signList [i]));
		}
	}
	void AddFish(string fishId, string fishType, string pathId, int sign)
	{
		// While targetList is null the fish is not recorded.
		if (targetList != null) {
			targetList.Insert (0, fishId);
		}
	}

	public void KillFish(string fishId)
	{
		targetList.Remove(fishId);

	}
	/// <summary>
	/// Clears all targets and stops firing; FormationEnd clears them again and resumes firing.
	/// </summary>
	public void FormationStart()
	{
		targetList = new List<string>();
		startShoot = false;
	}
	public void FormationEnd() {
		targetList = new List<string>();
		startShoot = true;
	}

	/// <summary>
	/// Each shot gets a new GUID as its bullet ID, which is queued so onInGameUpdate can later
	/// report it as a hit.
	/// </summary>
	IEnumerator FireOnce() {
		var bulletId = System.Guid.NewGuid ().ToString ();
		myPostOffice.MsgOut (NetMessageType.Shoot, myUserInfo.nowGunValue, "0,0",bulletId);
		bulletList.Add (bulletId);

		weaponCooldowned = false;
		yield return new WaitForSeconds(shootDuration);
		weaponCooldowned = true;
	}

	#endregion
}
