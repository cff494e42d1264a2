/*
 * Drives the loading phase of the game's state machine, moving from idle through a connection
 * check, an optional version file and a settings file, then handing off to the transfer phase.
 * Each state is handled by Enter, Update and Exit handlers called from GC; the handlers advance by
 * calling GC.setState or GC.executeStateExit. The version and settings files are each fetched by a
 * coroutine that stores the response text and raises a flag. The matching Update handler polls
 * that flag, then parses the XML into GameCenter settings and saved preferences. The two fetches
 * share one flag and one response field.
 */
using System;
using System.Collections;
using System.Xml;
using System.Text;
using UnityEngine;

public class GameControlOnLoading : MonoBehaviour {

	public GameControl GC;

	/// <summary>
	/// Raw body of the last fetched XML file. It is written by whichever fetch coroutine finished
	/// last, and only read after the flag below is raised.
	/// </summary>
	private string versionXmlResponse;
	/// <summary>
	/// Set by both fetch coroutines once their request completes. It is cleared by the Update
	/// handler that consumes the response, so each response is parsed only once.
	/// </summary>
	private bool versionXmlHasResponsed;


	#region "@@@@@@@@@@@@@@@@@@@@@@@ State [ Loading ] @@@@@@@@@@@@@@@@@@@@@"

	/// <summary>
	/// Idle has no work of its own, so it exits at once. Idle's exit handler then moves on to
	/// CheckNetConnection.
	/// </summary>
	public void onStateLoadingIdleEnter() {
		GC.executeStateExit(SystemLoadingStatus.Idle);
	}

	public void onStateLoadingIdleExit() {
		GC.setState(SystemLoadingStatus.CheckNetConnection);
	}


	public void onStateLoadingCheckNetConnectionEnter() {
		onCheckForInternetConnection();
	}

	/// <summary>
	/// Clears any login server address left from an earlier version file before choosing the next
	/// step. That way a fresh fetch is the only source of a server-provided address.
	/// </summary>
	public void onStateLoadingCheckNetConnectionExit() {
		GameCenter.NowBranchSetting.ClearServerProvideLoginServerAddress();
		// Only the EvroTix branch on its public server reads the version file. Every other case
		// goes straight to the settings file.
		if ( GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.NowBranchSetting.activeServerType == BranchServerType.PublicServer ) {
			GC.setState(SystemLoadingStatus.CheckVersion);
		}
		else {
			GC.setState(SystemLoadingStatus.CheckSettings);
		}
	}



	public void onLeaveStateLoading() {
		GameCenter.SystemConnectionStatus = new ConnectionStatus(GameCenter.GetUDID());

		Debug.Log("[GAMECONTROL] UDID:"+ GameCenter.SystemConnectionStatus.storeUDID );
		GameCenter.SystemConnectionStatus.initNew();

		GameCenter.SystemMessageStatus		= new MessageStatus();

		GameCenter.NowSceneType = SystemSceneType.Login;

		GC.setState(SystemStatus.Transfer);
		GC.setState(SystemTransferStatus.Init);
	}


	/// <summary>
	/// Passes true straight to the callback, so from this path the connection is treated as online
	/// and CheckNetConnection exits.
	/// </summary>
	public void onCheckForInternetConnection() {
		onCheckForInternetConnectionCallback(true);
	}

	public void onCheckForInternetConnectionCallback(bool isOnline) {
		if (isOnline) {
			GC.executeStateExit(SystemLoadingStatus.CheckNetConnection);
		}
		else {
			GC.setState(SystemLoadingStatus.NetConnenctionFail);
		}
	}


	/// <summary>
	/// Shows a warning with a Retry button. Pressing Retry leaves the failure state and runs the
	/// connection check again through onBackToGameCheckNet.
	/// </summary>
	public void onStateLoadingNetConnenctionFailEnter() {
		GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_NetworkConnectionFail"), onBackToGameCheckNet, GameCenter.DD.GetText("T_NormalAlert"), GameCenter.DD.GetText("B_Retry"));
	}

	public void onBackToGameCheckNet() {
		GC.executeStateExit(SystemLoadingStatus.NetConnenctionFail);
		onCheckForInternetConnection();
	}


	public void onStateLoadingCheckVersionEnter() {
		StartCoroutine(checkEvroTixVersionXML());
	}


	/// <summary>
	/// Called every frame while in CheckVersion. It does nothing until the fetch coroutine raises
	/// the flag.
	/// </summary>
	public void onStateLoadingCheckVersionUpdate() {
		if (!versionXmlHasResponsed) {
			return;
		}
		versionXmlHasResponsed = false;
		// The state exit is signalled before parsing starts, but the parse below still runs to the
		// end of this call. If the response is null, nothing is applied.
		GC.executeStateExit(SystemLoadingStatus.CheckVersion);

		if (versionXmlResponse == null) {
			Debug.Log("[GAMECONTROL] Get Version Fail: EMPTY XML File !");
			return;
		}

		// Do parse Version
		try {
			XmlDocument receiveXmlDoc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities named in the
			// downloaded text.
			receiveXmlDoc.XmlResolver = null;
			receiveXmlDoc.LoadXml(versionXmlResponse);



			// The AndroidVersion value is read first, with "99" as its default. For any fork other
			// than OriginalVersion it is then replaced by the AndroidSDKVersion value, which has
			// the same default.
			GameCenter.NewGameVersion  = getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.AndroidVersion, "99");
			if (!GameCenter.IsNowFork(ForkIdentifier.OriginalVersion)) {
				GameCenter.NewGameVersion = getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.AndroidSDKVersion, "99");
			}

			// open master mode
			GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI = getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.OpenMasterI, true);
			GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII = getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.OpenMasterII, false);



			// battery mode
			GameCenter.NowBranchSetting.systemSetting.allowPVETripleBattery			= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.PVETripleBattery, true);
			GameCenter.NowBranchSetting.systemSetting.allowPVPTripleBattery			= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.PVPTripleBattery, false);
			GameCenter.NowBranchSetting.systemSetting.allowPVPGrandTripleBattery	= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.PVPGrandTripleBattery, false);

			// bank button
			GameCenter.NowBranchSetting.lobbySetting.isShowingBank	= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.ShowBank, true);
			// Int32.Parse throws on a non-numeric value. The catch below then skips every setting
			// after this line, while those already assigned keep their new values. If the key is
			// absent, the current duration is kept.
			GameCenter.GS.BankCoolDownDuration = Int32.Parse(getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.BankCoolDownDuration, GameCenter.GS.BankCoolDownDuration.ToString()));

			GameCenter.NowBranchSetting.lobbySetting.isShowingMarketExchange		= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.AndroidMarketExchange, false);
			GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial				= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.DailyDial, false);
			GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode				= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.ScanCode, false);
			GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents			= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.PromoEvents, false);

			// login button
			GameCenter.NowLoginInterfaceSetting.isActiveWeixinLogin		= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.WeixinLogin, true);
			GameCenter.NowLoginInterfaceSetting.isActiveQQLogin			= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.QQLogin, true);

			GameCenter.NowLoginInterfaceSetting.isActiveFastRegister	= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.FastRegister, true);
			GameCenter.NowLoginInterfaceSetting.isActiveNormalRegister	= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.NormalRegister, true);


			// Login Server
			string strPublicLSAddress		= getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.PublicLoginServerAddress, "NULL");
			// "NULL" is the default that marks an absent key. Only a real address replaces the one
			// cleared on leaving CheckNetConnection.
			if ( strPublicLSAddress != "NULL" ) {
				GameCenter.NowBranchSetting.SetServerProvideLoginServerAddress(strPublicLSAddress);
			}

			// Backup Login Server
			string[] strPublicLSBakAddressList	= getXmlDocAttributeList( receiveXmlDoc, XMLSettingKey.PublicLoginServerBackupAddress);
			if ( strPublicLSBakAddressList.Length > 0 ) {
				GameCenter.NowBranchSetting.SetServerProvideLoginServerBackupAddress(strPublicLSBakAddressList);
			}


			// Game Server
			string[] tmpServerAddressList				= getXmlDocAttributeList( receiveXmlDoc, XMLSettingKey.PublicGameServerAddress);
			if ( tmpServerAddressList.Length > 0 ) {
				GameCenter.NowBranchSetting.SetGameServerAddress(tmpServerAddressList);
				// Retries are one more than the number of addresses, so a list of 3 game servers
				// gives 4 retries.
				GameCenter.GS.SocketMaxRetryCount = tmpServerAddressList.Length + 1;
			}
			Debug.Log("[GAMECONTROL] Version File :: Get Game Server :: [Game Server List Count : "+tmpServerAddressList.Length + "]" + ((tmpServerAddressList.Length > 0)?("[Game Server List 0 : "+tmpServerAddressList[0] +"]"):string.Empty));

			// Save Game Server to Local
			GameCenter.SavePrefsSettings( PrefsSettingKey.ServerAddress, GameCenter.NowBranchSetting.GetServerAddressList() );
			Debug.Log("[GAMECONTROL] Version File :: Save Game Info To Local :: "+GameCenter.NowBranchSetting.GetServerAddressList());


			// Robot System
			GameCenter.NowBranchSetting.systemSetting.applyRobotSystem = getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.ApplyRobotSystem, GameCenter.NowBranchSetting.systemSetting.applyRobotSystem);
			GameCenter.NowBranchSetting.systemSetting.maxRobotCount    = Int32.Parse(getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.MaxRobotCount, GameCenter.NowBranchSetting.systemSetting.maxRobotCount.ToString()));

			Debug.Log("[GAMECONTROL] Version File :: Robot System Status :: [Apply Robot System : "+ GameCenter.NowBranchSetting.systemSetting.applyRobotSystem + "] [Max Robot Count : " + GameCenter.NowBranchSetting.systemSetting.maxRobotCount + "]");
			Debug.Log("[GAMECONTROL] Version File :: PVE Master Status :: [openMasterI : "+ GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI + "] [openMasterII : " + GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII + "]");

		}
		catch (Exception oErr) {
			Debug.Log("[GAMECONTROL] Get Version Fail : " + oErr.ToString());
		}
	}


	public void onStateLoadingCheckVersionExit() {
		GC.setState(SystemLoadingStatus.CheckSettings);
	}

	/// <summary>
	/// Switches settings to a restricted profile. It turns off both registration options, the
	/// listed lobby features, the broadcast and world speaker, and it turns on the Apple store
	/// display, guest login and guest charging.
	/// </summary>
	public void setIosVerifySetting() {
		Debug.Log("[GAMECONTROL] Set GameCenter Setting to Verify Version!");
		GameCenter.NowLoginInterfaceSetting.isActiveFastRegister			= false;
		GameCenter.NowLoginInterfaceSetting.isActiveNormalRegister			= false;
		GameCenter.NowBranchSetting.lobbySetting.isShowingTopboard						= false;
		GameCenter.NowBranchSetting.lobbySetting.isShowingOpenPackage					= false;
		GameCenter.NowBranchSetting.lobbySetting.isShowingMarketExchange				= false;
		GameCenter.NowBranchSetting.lobbySetting.isShowingBindPhone					= false;
		GameCenter.IsShowAppleStore													= true;
		GameCenter.NowBranchSetting.systemSetting.allowSystemBroadcast					= false;
		GameCenter.NowBranchSetting.systemSetting.allowWorldSpeaker						= false;
		GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial						= false;
		GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode						= false;
		GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents					= false;

		GameCenter.NowLoginInterfaceSetting.isActiveGuestLogin							= true;
		GameCenter.IsGuestCanCharge													= true;
	}

	/// <summary>
	/// Builds the version file URL, waits for the request, then hands the text to
	/// onStateLoadingCheckVersionUpdate through the shared fields.
	/// </summary>
	IEnumerator checkEvroTixVersionXML() {
		StringBuilder address = new StringBuilder();
		DateTime now = DateTime.Now;
		// The query value joins the day, the minute and a random number from 0 to 9999. For
		// example, day 5, minute 7 and draw 42 give "?t=5742", which makes repeated requests use
		// differing URLs.
		address.Append(GameCenter.NowBranchSetting.GetServerSetting( "VersionXmlUrl"))
			.Append("?t=").Append(now.Day.ToString()).Append(now.Minute.ToString()).Append(UnityEngine.Random.Range(0,10000));

		WWW www = new WWW(address.ToString());
		yield return www;

		// The flag is raised after the request completes whether it succeeded or not. The Update
		// handler then parses whatever text came back.
		versionXmlHasResponsed = true;
		versionXmlResponse = www.text;
		Debug.Log("[GAMECONTROL] XML Version File:   " + versionXmlResponse);
	}

	#endregion










	#region "@@@@@@@@@@@@@@@@@@@@@@@ State [ Loading Get Setting XML ] @@@@@@@@@@@@@@@@@@@@@"

	public void onStateLoadingCheckSettingsEnter() {
		StartCoroutine(checkEvroTixSettingsXML());
	}


	/// <summary>
	/// Polls the same shared flag as the version step. It only consumes the response here because
	/// CheckSettings is entered after CheckVersion has exited.
	/// </summary>
	public void onStateLoadingCheckSettingsUpdate() {
		if (!versionXmlHasResponsed) {
			return;
		}
		versionXmlHasResponsed = false;
		GC.executeStateExit(SystemLoadingStatus.CheckSettings);

		if (versionXmlResponse == null) {
			Debug.Log("[GAMECONTROL] Get Settings Fail: EMPTY XML File !");
			return;
		}

		// Do Service Settings Version
		try {
			XmlDocument receiveXmlDoc = new XmlDocument();
			receiveXmlDoc.XmlResolver = null;
			receiveXmlDoc.LoadXml(versionXmlResponse);

			// PVP INFO
			if( !GameCenter.GS.DebugSetting.DonotUpdatePvpInfo){
				// The string overload defaults to null, so a key missing from the file skips both
				// applying and saving that JSON.
				string tmpSettingPvpInfoes = getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.SettingPvpInfoes);
				Debug.Log("[GAMECONTROL] Get PVP Info JSON:: " + tmpSettingPvpInfoes);
				if ( tmpSettingPvpInfoes != null ) {
					GameCenter.GD.SetPvpInfo( tmpSettingPvpInfoes );
					GameCenter.SavePrefsSettings( PrefsSettingKey.PvpInfoJSON, tmpSettingPvpInfoes );
				}
			}
			else{
				Debug.Log("[GAMECONTROL] Passed Get PVP Info JSON");
			}


			// LOTTERY INFO
			if( !GameCenter.GS.DebugSetting.DonotUpdateLotteryInfo){
				string tmpSettingLotteryInfoes = getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.SettingLotteryInfoes);
				Debug.Log("[GAMECONTROL] Get Lottery Info JSON:: " + tmpSettingLotteryInfoes);
				if ( tmpSettingLotteryInfoes != null ) {
					GameCenter.GD.SetLotteryInfo( tmpSettingLotteryInfoes );
					GameCenter.SavePrefsSettings( PrefsSettingKey.LotteryInfoJSON, tmpSettingLotteryInfoes );
				}
			}
			else{
				Debug.Log("[GAMECONTROL] Passed Get Lottery Info JSON");
			}


			// BATTERY UPGRADE INFO
			if( !GameCenter.GS.DebugSetting.DonotUpdateBatteryUpgradeInfo){
				string tmpSettingBatteryUpgradeInfoes = getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.SettingBatteryUpgradeInfoes);
				Debug.Log("[GAMECONTROL] Get Battery Upgrade Info JSON:: " + tmpSettingBatteryUpgradeInfoes);
				if ( tmpSettingBatteryUpgradeInfoes != null ) {
					GameCenter.GD.SetBatteryUpgradeInfo( tmpSettingBatteryUpgradeInfoes );
					GameCenter.SavePrefsSettings( PrefsSettingKey.BatteryUpgradeInfoJSON, tmpSettingBatteryUpgradeInfoes );
				}
			}
			else{
				Debug.Log("[GAMECONTROL] Passed Get Battery Upgrade Info JSON");
			}
			
			
			// USER LEVEL INFO
			if( !GameCenter.GS.DebugSetting.DonotUpdateUserLevelInfo){
				string tmpSettingUserLevelInfoes = getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.UserLevelInfoes);
				Debug.Log("[GAMECONTROL] Get User Level Info JSON:: " + tmpSettingUserLevelInfoes);
				if ( tmpSettingUserLevelInfoes != null ) {
					GameCenter.GD.SetUserLevelInfo( tmpSettingUserLevelInfoes );
					GameCenter.SavePrefsSettings( PrefsSettingKey.UserLevelInfoJSON, tmpSettingUserLevelInfoes );
				}
			}
			else{
				Debug.Log("[GAMECONTROL] Passed Get User Level Info JSON");
			}
			
			
			
			// 寶石初始花費金幣數量
			int tmpSettingPreDiamondCostCoin = Int32.Parse(getXmlDocAttribute( receiveXmlDoc, XMLSettingKey.SettingPreDiamondCostCoin, GameCenter.PreDiamondCostCoin.ToString()));
			if( tmpSettingPreDiamondCostCoin != GameCenter.PreDiamondCostCoin){
				GameCenter.SavePrefsSettings( PrefsSettingKey.PreDiamondCostCoin, tmpSettingPreDiamondCostCoin );
				GameCenter.PreDiamondCostCoin = tmpSettingPreDiamondCostCoin;
				Debug.Log("[GAMECONTROL] Set Prefs Setting For PrefsSettingKey.PreDiamondCostCoin :: " + tmpSettingPreDiamondCostCoin);
			}
			
			// This runs whether or not the value changed, so the branch setting always matches
			// GameCenter.PreDiamondCostCoin after a successful parse.
			GameCenter.NowBranchSetting.SetPreDiamondCostCoin(GameCenter.PreDiamondCostCoin);

		}
		catch (Exception oErr) {
			Debug.Log("[GAMECONTROL] Get Settings Fail : " + oErr.ToString());
		}
	}


	/// <summary>
	/// Leaving CheckSettings ends the loading phase. It sets up the connection and message status
	/// and switches to the transfer state.
	/// </summary>
	public void onStateLoadingCheckSettingsExit() {
		onLeaveStateLoading();
	}

	/// <summary>
	/// Same fetch pattern and cache-varying query as the version file, but it reads the
	/// SettingsXmlUrl server setting. It writes into the same shared response fields.
	/// </summary>
	IEnumerator checkEvroTixSettingsXML() {
		StringBuilder address = new StringBuilder();
		DateTime now = DateTime.Now;

		address.Append(GameCenter.NowBranchSetting.GetServerSetting( "SettingsXmlUrl"))
			.Append("?t=").Append(now.Day.ToString()).Append(now.Minute.ToString()).Append(UnityEngine.Random.Range(0,10000));

		WWW www = new WWW(address.ToString());
		yield return www;

		versionXmlHasResponsed = true;
		versionXmlResponse = www.text;
		Debug.Log("[GAMECONTROL] XML Settings File:   " + versionXmlResponse);
	}

	#endregion











	/// <summary>
	/// These overloads forward to GC. How a missing key or a value is interpreted is decided by
	/// GC's matching overload, with the given default passed through.
	/// </summary>
	public bool		getXmlDocAttribute( XmlDocument xmlDoc, XMLSettingKey key, bool defaultResult)
    {
        return GC.getXmlDocAttribute(xmlDoc, key, defaultResult);
	}

	public string	getXmlDocAttribute( XmlDocument xmlDoc, XMLSettingKey key, string defaultResult = null)
    {
        return GC.getXmlDocAttribute(xmlDoc, key, defaultResult);
	}

	public string	getXmlDocAttribute( XmlDocument xmlDoc, string key, string defaultResult = null)
    {
        return GC.getXmlDocAttribute(xmlDoc, key, defaultResult);
	}

	public string[] getXmlDocAttributeList( XmlDocument xmlDoc, XMLSettingKey key)
    {
        return GC.getXmlDocAttributeList(xmlDoc, key);
	}
}
