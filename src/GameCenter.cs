/*
 * Acts as a process-wide static hub for a multiplayer fish-shooting client. Scene components hand
 * themselves in through the Regist methods, player input becomes server messages through
 * POST.MsgOut, and server replies come back through the UserOn methods, which update shared user,
 * seat and battery state and refresh windows. Awake on the persistent object has to run first,
 * because it loads the databases and settings that every other method reads. Login, payment and
 * third-party auth go through the Android activity via CallAndroid. Local preferences, saved
 * credentials and pending payment orders live in PlayerPrefs, and robot players are simulated
 * locally in free seats using the same seat arrays and bullet path as real users.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine.UI;
using PathologicalGames;
using Zalretec;
using Zalretec.NetTools;
/// <summary>
/// Every member is static, so this MonoBehaviour instance only contributes Awake.
/// </summary>
public class GameCenter : MonoBehaviour {

	/// <summary>
	/// These component and service references are static slots filled by Awake or by the Regist
	/// methods as scenes load, and they stay null until then.
	/// </summary>
	public static PostOffice POST;
	public static FishFormaitionManager FFM;
	public static PathControl PATH;

	public static GameDatabase GD;
	public static GameSetting GS;
	public static PackageSetting PS;
	public static DescDatabase DD;

	public static FishManager FM;
	public static FireControl FC;
	public static BackgroundControl BG;

	public static UISkillManager SKILL;
	public static WindowControl WINDOW;
	public static AnimationManager ANI;

	public static UIGameScene UIGAME;
	public static UILobby UILOBBY;
	public static UILogin UILOGIN;
	public static UIBank UIBANK;

	public static AlertBox ALERT;
	public static TimerControl TIMER;
	public static LogControl LOG;
	public static RobotControl ROBOT;

	/// <summary>
	/// Branch, puppet and fork info come from PackageSetting in Awake and drive the IsNowBranch,
	/// IsNowPuppet and IsNowFork checks below.
	/// </summary>
	public static BranchSetting NowBranchSetting;
	public static PuppetInfo NowPuppetInfo;
	public static ForkInfo NowForkInfo;
	public static LoginInterfaceSetting NowLoginInterfaceSetting;
	public static UserNotifySign NowUserNotifySign;
	/// <summary>
	/// Overwritten when Android sends message type 1 to OnBaseMessage.
	/// </summary>
	public static string NowGameVersion = "99";
	public static string NewGameVersion = "99";
	public static bool IsGuestCanCharge = true;
	public static bool IsShowAppleStore = true;
	/// <summary>
	/// These are true when PlayerPrefs already holds a Mid or Sid, and OnBaseMessage then keeps the
	/// stored value instead of the one Android sends.
	/// </summary>
	public static bool IsStoredMid = false;
	public static bool IsStoredSid = false;
	/// <summary>
	/// Set from Android messages 4 and 5, where the text "0" means auth is stored, or on the
	/// Sollaren branch from LocalUserAuth in GetLocalAuthStatus.
	/// </summary>
	public static bool IsStoredWechatAuth = false;
	public static bool IsStoredQQAuth = false;
	public static bool IsStoredWeiboAuth = false;
	public static bool IsBankCheckedPassStatus = false;
	public static bool IsBankNeedModifyPassword = false;
	/// <summary>
	/// Ratio between screen pixels and UI units. onUserFire and onUserFireTorpedo divide input
	/// positions by these before sending, so they must be set to non-zero values before anything
	/// fires.
	/// </summary>
	public static float screenScaleX;
	public static float screenScaleY;
	/// <summary>
	/// Pending payment orders of the current user, reloaded from PlayerPrefs by renewOrderCheckList
	/// before each use.
	/// </summary>
	public static OrderCheckStatus[] NowOrderCheckList;
	public static UserData NowUser;
	public static StorageUserInfo LocalUserInfo;
	/// <summary>
	/// Lazily filled caches shared by both GetSkillInfo overloads; SetSkillInfoFromServer edits
	/// these same objects.
	/// </summary>
	public static SkillSettingInfo SkillAutoSetting = null;
	public static SkillSettingInfo SkillLockSetting = null;
	public static SkillSettingInfo SkillRageSetting = null;

	public static ConnectionStatus SystemConnectionStatus;
	public static MessageStatus SystemMessageStatus;
	/// <summary>
	/// Each state enum has its own slot, and the SetState and IsState overloads pick the slot by
	/// argument type, so the main state and each sub-state are tracked independently.
	/// </summary>
	public static SystemStatus SystemMainState = SystemStatus.Loading;
	public static SystemLoadingStatus SystemLoadingState = SystemLoadingStatus.Idle;
	public static SystemLoginStatus SystemLoginState = SystemLoginStatus.ConnectToServer;
	public static SystemLobbyStatus SystemLobbyState = SystemLobbyStatus.Idle;
	public static SystemGameStatus SystemGameState = SystemGameStatus.InitEnvironment;
	public static SystemTransferStatus SystemTransferState = SystemTransferStatus.Transfer;
	public static SystemBankStatus SystemBankState = SystemBankStatus.CheckPassStatus;
	/// <summary>
	/// Set to OnGotoPVP by UserOnSignedUpPvpReady just before the PvP scene is requested.
	/// </summary>
	public static GoToPvpStatus SystemPvpSign = GoToPvpStatus.NotGoingPVP;
	public static FireStatus NowFireStatus;
	public static MessageWithErrorCode LobbyWarningStorage;
	public static Dictionary<NetMessageType,StorageMessageData> SystemMessageStorage;

	/// <summary>
	/// True while control is handed to an Android SDK screen for auth or payment; the matching
	/// result handler clears it.
	/// </summary>
	public static bool IsOnBackStageAction = false;
	public static bool ShowedFirstChargeBox = false;

	/// <summary>
	/// Player count per room type, read with index (int)SceneDetailType minus one in
	/// GetRoomPlayerCount; Awake sizes it to 8.
	/// </summary>
	public static int[] RoomCountList;

	/// <summary>
	/// Seat of the local user among the four ship seats. Seats 2 and 3 see the table mirrored (see
	/// SetupBatteryList and onUserFire).
	/// </summary>
	public static int ShipNowUserIndex;
	/// <summary>
	/// Four seats, filled by ShipUserJoin for players and robots alike; null marks a free seat.
	/// </summary>
	public static UserData[] ShipUserList;

	/// <summary>
	/// Keyed by mail id. QueryAllMail replaces the dictionary and StoreUserMail refuses duplicate
	/// ids.
	/// </summary>
	public static Dictionary<string,MailInfo> NowUserMailList = new Dictionary<string, MailInfo>();
	public static bool IsOnQueryAllMail = false;
	public static bool IsHasNewMail = false;
	public static int NowMailPage = 0;
	public static int AllMailPage = 0;

	public static SystemSceneType NowSceneType;
	public static SceneDetailType NowDetailSceneType;
	public static SceneInfo NowSceneInfo;
	public static PvpSignUpInfo NowPvpInfo;
	public static bool SceneReverse = false;
	public static bool SceneOnFormaiton;
	public static bool SceneStartWithFormaiton;
	public static DateTime FormationETA;
	public static DateTime PvpSceneETA;
	public static bool IsPvpEnd = false;
	/// <summary>
	/// Bullet budget for PvP scenes; IsUserBulletEnough refuses to fire once it reaches zero or
	/// below.
	/// </summary>
	public static int PvpBullet = 2000;
	/// <summary>
	/// Fish spawn records with fishId, pathId, idList and signList entries, held back until
	/// ReleaseStoreFish replays them through FM.CreateFish.
	/// </summary>
	public static List<Hashtable> SceneFishStore;
	/// <summary>
	/// Time of the last fetched give list. Together with UserGotGiveListAtLeastOnce it lets the
	/// cached list be served for GS.MessageProtectTimeInSecond seconds; the friends and request
	/// lists below follow the same pattern.
	/// </summary>
	private static DateTime WhenUserGotGiveList;
	private static bool UserGotGiveListAtLeastOnce = false;
	public static GiveRecorderInfo[] UserGiveListStorage;
	/// <summary>
	/// One cache entry per TopBoardDayType, keyed by the enum name and built in Awake by
	/// initTopDayLocalStorage.
	/// </summary>
	public static Dictionary<string,TopBoardLocalStorage> TopDayStorage;
	private static DateTime WhenUserGotFriendsList;
	private static bool UserGotFriendsListOnce = false;
	public static FriendInfo[] UserFriendsListStorage;
	private static DateTime WhenUserGotRequestList;
	private static bool UserGotRequestListOnce = false;
	public static RequestInfo[] UserRequestListStorage;

	/// <summary>
	/// While the bribery prize is in Cooldown, onUserFire counts local shots into
	/// NowBriberyNowProgress and clamps it at NowBriberyTarget.
	/// </summary>
	public static DateTime NowBriberyPrizeETA;
	public static OnlinePrizeStatus NowBriberyPrizeState;
	public static int NowBriberyNowProgress;
	public static int NowBriberyTarget;

	public static DateTime NowOnlinePrizeETA;
	public static int NowOnlinePrizeCoin;
	public static OnlinePrizeStatus NowOnlinePrizeState;
	public static string NowOnlinePrizeId;

	/// <summary>
	/// BatteryAll holds the batteries in seat order after SetupBatteryList, while the A to D fields
	/// hold them in registration order.
	/// </summary>
	public static BatteryControl[] BatteryAll;
	public static BatteryControl BatteryA = null ;
	private static BatteryControl BatteryB = null ;
	private static BatteryControl BatteryC = null ;
	private static BatteryControl BatteryD = null ;
	/// <summary>
	/// Maps between seat index and battery registration index: either the identity or 2,3,0,1 when
	/// mirrored. Because the swap 2,3,0,1 is its own inverse, the same array serves both
	/// UserOnFishDead (seat to battery) and getUserIndexFromBattery (battery to seat).
	/// </summary>
	private static int[] BatteryIndexList;
	public static bool FishManagerRegisted = false;

	/// <summary>
	/// Per-key minimum interval in milliseconds and the last accepted send time, which
	/// isOutMessageProtectTime uses to throttle repeated requests.
	/// </summary>
	public static Dictionary<string,int> MessageProtectDurationList;
	public static Dictionary<string,DateTime> MessageProtectTimeList;

	/// <summary>
	/// Readiness flags, reset by ResetRegistSetting and ResetLoginStatus. gameSceneReady decides
	/// whether joining users, prizes and coin changes reach the batteries and game UI immediately.
	/// </summary>
	public static bool userLogined = false;
	public static bool userItemInited = false;
	public static bool intoShipReady = false;
	public static bool gameSceneReady = false;
	public static bool BatteryAllRegisted = false;

	/// <summary>
	/// Values parked between an alert and its confirm callback. The confirm delegates take no
	/// arguments, so the pending friend, item, recipient and amount wait here until the user
	/// confirms.
	/// </summary>
	private static string removeFriendId;
	private static IdWithCount NowDealItemWithCount;
	private static string NowDealPuid;
	private static int NowPCBuyDiamondRMB;
	public static DateTime BankCoolDownETA;

	/// <summary>
	/// Count of the local user's bullets in flight. It rises per shot, falls per hit without going
	/// below zero, and is compared against GS.UserMaxBulletCount.
	/// </summary>
	public static int NowUserBulletFireCount = 0;
	/// <summary>
	/// Next bullet number; it starts at a random value and wraps to 0 at GS.BulletIdMaxNumber.
	/// </summary>
	private static int nowBulletId;
	/// <summary>
	/// Cache of GD.GetWeaponGunValueList, loaded on the first gun value change.
	/// </summary>
	private static int[] gunValueList = null;
	/// <summary>
	/// Robot bookkeeping: bullet id to (robot user id, gun value), robot user id to seat, and robot
	/// user id to its current target fish id.
	/// </summary>
	private static Dictionary<string,IdWithCount> robotBulletStorage;
	private static Dictionary<string,int> robotRoomIndexStorage;
	private static Dictionary<string,string> robotTargetFishStorage;

	/// <summary>
	/// Persisted to PlayerPrefs as 1 or 0 by the sound setters and read back in GetPrefsSettings.
	/// </summary>
	public static bool soundMusicOn = true;
	public static bool soundEffectOn = true;
	public static bool soundBulletOn = false;
	public static bool IsOnEvroTixCheckMoney = false;

	/// <summary>
	/// Store statuses 1 and 2 in onEvroTixUserChargeUnionGoodsStatus switch this flag; it selects
	/// the HeepayWechat pay type over Wechat for WeChat charges.
	/// </summary>
	public static bool IsUseHeepayForWeChat = true;

	/// <summary>
	/// Default value, replaced by the stored PreDiamondCostCoin preference on the EvroTix and
	/// Sollaren branches.
	/// </summary>
	public static int PreDiamondCostCoin = 1600;

	public static bool IsDailyDialResponsed = false;
	/// <summary>
	/// Last store status received from the server, replayed when the market request is throttled.
	/// </summary>
	public static int NowStoreStatus = 0;
	public static bool IsShowedPromoEventsAfterStart = false;

	/// <summary>
	/// Filled by initIPFilterPool, which splits IPAddressFilterPoolString at commas and parses each
	/// part as a range.
	/// </summary>
	private static IPAddressRange[] IPAddressFilterPool;
	public static string IPAddressFilterPoolString = "58.145.192.0-58.145.255.255,58.146.128.0-58.146.191.255";

	public static TRRandomName RANDOMNAME;

	//IOS 内购 商品 ID 列表
	public static string[] IosGoodsIdList;

	/// <summary>
	/// Last time the first-charge prompt was shown; a year of 2000 means no stored date.
	/// </summary>
	public static DateTime LastShowFirstCharge;

	public static DailyDialInfo DailyDialStatus;
	public static Dictionary<string,PromoEventStatus> NowPromoEvents;
	public static bool IsGotPromoEvents;
	public static LevelMaxDefineInfo MaxLevelDefine;
	public static IdWithCount ModifyNicknameCost;
	public static StorageUserAuth LocalUserAuth;

	/// <summary>
	/// Runs once on the persistent object, and the order of steps matters. PS must load before
	/// branch, puppet and fork info are read, and NowBranchSetting must exist before its lobby text
	/// and run-in-background flag are used.
	/// </summary>
	void Awake() {
		// Keeps this object, and with it the Awake-time setup, alive across scene loads.
		DontDestroyOnLoad(transform.gameObject);
		GD = Resources.Load("Database/GameDatabase") as GameDatabase;
		GS = Resources.Load("Database/GameSetting") as GameSetting;
		DD = Resources.Load("Database/DescDatabase") as DescDatabase;
		PS = Resources.Load("Database/PackageSetting") as PackageSetting;
		NowBranchSetting = PS.GetBranchSetting();
		NowPuppetInfo = PS.GetPuppetInfo();
		NowForkInfo = PS.GetForkInfo();
		NowLoginInterfaceSetting = new LoginInterfaceSetting();
		NowLoginInterfaceSetting.isActiveFastRegister = true;
		NowLoginInterfaceSetting.isActiveNormalRegister = true;
		NowLoginInterfaceSetting.isActiveGuestLogin = true;
		NowLoginInterfaceSetting.isActiveWeixinLogin = true;
		NowLoginInterfaceSetting.isActiveQQLogin = true;
		NowBranchSetting.lobbySetting.bagBoxBottomText = NowBranchSetting.lobbySetting.bagBoxBottomText.ToUpper();
		NowUserNotifySign = new UserNotifySign();
		Application.runInBackground = NowBranchSetting.systemSetting.allowRunInBackground;
		// Only the Sollaren branch keeps third-party auth locally. LocalUserAuth stays null on
		// other branches, which is why the methods that use it check the branch first.
		if (IsNowBranch (BranchIdentifier.Sollaren)) {
			LocalUserAuth = new StorageUserAuth();
		}
		RoomCountList = new int[8]; 
		// Puts the bank cooldown end five minutes in the past so that IsBankFinishCoolDown is true
		// from the start.
		BankCoolDownETA = DateTime.Now.AddMinutes (-5);
		// A random start makes bullet ids differ between sessions. The integer form of
		// Random.Range excludes its upper bound, so the start is below GS.BulletIdMaxNumber.
		nowBulletId = UnityEngine.Random.Range (0, GS.BulletIdMaxNumber);
		ModifyNicknameCost = new IdWithCount ("DIAMOND",0);
		initTopDayLocalStorage ();
		RANDOMNAME = new TRRandomName ();
		IsShowedPromoEventsAfterStart = false;
	}

	/// <summary>
	/// Each SetState overload writes the slot for its enum type and the matching IsState overload
	/// compares against it. A sub-state therefore keeps its last value when the main state moves
	/// on.
	/// </summary>
	public static void SetState(SystemStatus state){
		SystemMainState = state;
	}
	public static void SetState(SystemLoadingStatus state){
		SystemLoadingState = state;
	}
	public static void SetState(SystemLoginStatus state){
		SystemLoginState = state;
	}
	public static void SetState(SystemLobbyStatus state){
		SystemLobbyState = state;
	}
	public static void SetState(SystemGameStatus state){
		SystemGameState = state;
	}
	public static void SetState(SystemTransferStatus state){
		SystemTransferState = state;
	}
	public static void SetState(SystemBankStatus state){
		SystemBankState = state;
	}
	public static bool IsState(SystemStatus state){
		return state == SystemMainState;
	}
	public static bool IsState(SystemLoadingStatus state){
		return state == SystemLoadingState;
	}
	public static bool IsState(SystemLoginStatus state){
		return state == SystemLoginState;
	}
	public static bool IsState(SystemLobbyStatus state){
		return state == SystemLobbyState;
	}
	public static bool IsState(SystemGameStatus state){
		return state == SystemGameState;
	}
	public static bool IsState(SystemTransferStatus state){
		return state == SystemTransferState;
	}
	public static bool IsState(SystemBankStatus state){
		return state == SystemBankState;
	}
	public static bool IsNowBranch(BranchIdentifier type){
		return NowBranchSetting.type == type;
	}
	public static bool IsNowPuppet(PuppetIdentifier type){
		return NowPuppetInfo.type == type;
	}
	public static bool IsNowFork(ForkIdentifier type){
		return NowForkInfo.type == type;
	}
	/// <summary>
	/// Checks against the GS.screenEdge limits, with y compared to maxBack and maxForward. A point
	/// exactly on an edge counts as inside.
	/// </summary>
	public static bool IsInScreen(Vector3 pos){
		if (pos.x > GS.screenEdge.maxRight || pos.x < GS.screenEdge.maxLeft || pos.y < GS.screenEdge.maxBack || pos.y > GS.screenEdge.maxForward) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Only the six torpedoes and the three skill tools count as bag items. UserOnLevelUp uses this
	/// to decide which prize items go into the user's item list.
	/// </summary>
	public static bool IsItemNeedGoBag(string itemId){
		bool result = false;
		string[] bagItemIds = new string[]{"TORPEDO_1","TORPEDO_2","TORPEDO_3","TORPEDO_4","TORPEDO_5","TORPEDO_6","TOOLSLOCK","TOOLSAUTO","TOOLSRAGE"};
		if (Base.GetArrayIndex(bagItemIds,itemId) >= 0) {
			result = true;
		}
		return result;
	}
	/// <summary>
	/// Besides returning the answer, this shows the matching error alert for visitor and WeChat
	/// logins, so callers do not need to report the refusal themselves.
	/// </summary>
	public static bool IsUserCanModifyLoginPassword(){
		if (SystemConnectionStatus.isVisitorLogin) {
			UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.VISITOR_CAN_NOT_MODIFY_PASSWORD));
			return false;
		}
		if (SystemConnectionStatus.isWechatLogin) {
			UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.WECHAT_CAN_NOT_MODIFY_PASSWORD));
			return false;
		}
		return true;
	}
	/// <summary>
	/// Looks up the diamond cost of the upgrade after the current max gun value. A cost of zero or
	/// less gives false.
	/// </summary>
	public static bool IsUserEnoughForBatteryUpgrade(){
		int upgradeCost = GD.GetNextWeaponUpgradeCost(NowUser.maxGunValue);
		if (upgradeCost > 0) {
			return NowUser.diamond >= upgradeCost;
		}
		return false;
	}
	public static bool IsUserEnoughForLottery(){
		return NowUser.LotteryFishHitCount >= NowUser.LotteryFishHitLimit;
	}
	/// <summary>
	/// A shot costs gun value × rage factor (2 when rage fire is on, otherwise 1) × scene ratio ×
	/// battery ratio. For example, gun 100 with rage on, scene ratio 1 and battery ratio 3 needs
	/// 600 coins. When coins fall short, this also opens the coin shop and stops auto fire.
	/// </summary>
	public static bool IsUserBulletEnough(){
		// In PvP the bullet budget and the end flag are checked before coins are considered.
		if (IsPvpGameScene ()) {
			if(PvpBullet <= 0 || IsPvpEnd){
				return false;
			}
		}
		bool result = false;
		int rageRatio = NowFireStatus.isRageFire ? 2 : 1;
		int sceneGunRatio = NowSceneInfo.gunRatio;
		int batteryGunRatio = NowUser.batteryInfo.gunRatio;
		if (NowUser.coin >= NowUser.nowGunValue * rageRatio * sceneGunRatio * batteryGunRatio) {
			result = true;
		}else{
			WINDOW.OpenShopCoin();
			FC.StopAutoFire();
		}
		return result;
	}
	public static bool IsUserUnderFireMaxCount(){
		return NowUserBulletFireCount < GS.UserMaxBulletCount;
	}
	public static bool IsUserMainUser(string userId){
		return NowUser.userId == userId;
	}
	public static bool IsPvpGameScene(){
		return IsState(SystemStatus.Game) && NowSceneInfo.isPvpScene;
	}
	public static bool IsPvpGrandGameScene(){
		return IsPvpGameScene() && NowSceneInfo.type == SceneDetailType.PVPGrandPrize;
	}
	/// <summary>
	/// Only unread system mail counts; friend messages never raise the new-mail badge.
	/// </summary>
	public static bool IsUserHasUnreadMail(){
		bool result = false;
		foreach (KeyValuePair<string,MailInfo> pair in NowUserMailList) {
			MailInfo mail = pair.Value;
			if(mail.mailType == MailType.SystemMail && ! mail.isRead){
				result = true;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// shopType 1 points to the coin shop, and 2 and 3 to the diamond shop; UserOnErrorRespones
	/// uses it to offer a buy button. Any error not listed returns false with shopType -1.
	/// </summary>
	public static bool IsErrorNeedBuyMoney(ErrorDefine error, out int shopType){
		shopType = -1;
		bool result = false;
		if (error == ErrorDefine.SIGNUP_PVP_LESS_COIN || error == ErrorDefine.SIGNUP_GRAND_LESS_COIN || error == ErrorDefine.ITEM_GIVE_LESS_COIN) {
			result = true;
			shopType = 1;
		} else if(error == ErrorDefine.SKILL_USE_LESS_DIAMOND || error == ErrorDefine.WORLD_SPEAKER_LESS_DIAMOND){
			result = true;
			shopType = 2;
		}else if(error == ErrorDefine.BATTERY_UPGRADE_LESS_DIAMOND || error == ErrorDefine.BATTERY_BUY_LESS_DIAMOND){
			result = true;
			shopType = 3;
		}
		return result;
	}
	/// <summary>
	/// True once the current time has passed BankCoolDownETA.
	/// </summary>
	public static bool IsBankFinishCoolDown(){
		return DateTime.Now.Subtract(BankCoolDownETA).TotalMinutes > 0;
	}
	public static bool IsIPInFilterPool(string ipaddress){
		bool result = false;
		foreach (IPAddressRange range in IPAddressFilterPool) {
			if(range.Contains(System.Net.IPAddress.Parse(ipaddress))){
				result = true;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// Shows the prompt at most once per calendar day until the user has charged. A stored date in
	/// 2000, the default written by SetLastShowFirstChargeTime, counts as never shown.
	/// </summary>
	public static bool IsToShowFirstCharge(){
		bool result = false;
		if (! NowUser.finishFirstCharge) {
			DateTime now = DateTime.Now;
			if (LastShowFirstCharge.Year == 2000 || LastShowFirstCharge.Date != now.Date) {
				result = true;
			}
		}
		return result;
	}
	#region >> ==================== 公共方法
	public static void ReportUserActionLogin(string account, bool isNewUser){
	}
	public static void ReportUserActionPay(string account, string orderId, int amount, string payType)
	{
	}
	/// <summary>
	/// Maps payType codes 1 to 15 to a label used only in the debug log; any other code keeps the
	/// default label.
	/// </summary>
	public static void ReportUserActionPay(OrderCheckStatus status)
	{
		string a = "未知类型";
		switch(status.payType){
		case 1:
			a = "微信原生";
			break;
		case 2:
			a = "支付宝";
			break;
		case 3:
			a = "Apple IAP";
			break;
		case 4:
			a = "IOS 微信";
			break;
		case 5:
			a = "汇付宝";
			break;
		case 6:
			a = "购买钻石";
			break;
		case 7:
			a = "百度支付";
			break;
		case 8:
			a = "PC端充值";
			break;
		case 9:
			a = "应用宝支付";
			break;
		case 10:
			a = "联想支付";
			break;
		case 11:
			a = "360支付";
			break;
		case 12:
			a = "小米支付";
			break;
		case 13:
			a = "OPPO支付";
			break;
		case 14:
			a = "Vivo支付";
			break;
		case 15:
			a = "Huawei支付";
			break;
		}
		Debug.Log("[GAMECENTER] ReportUserActionPay " + status.amount + " @ " + a);
	}
	/// <summary>
	/// At the max level, the cap is the bonus experience when the bonus is open and 0 otherwise;
	/// below the max level, the database value is used.
	/// </summary>
	public static long GetLevelMaxExp(int level){
		long maxExp = 0;
		if (level == MaxLevelDefine.maxLevel) {
			if(MaxLevelDefine.isOpenBones){
				maxExp = MaxLevelDefine.bounsMaxExp;
			}
		}else{
			maxExp = GD.GetLevelMaxExp(level);
		}
		return maxExp;
	}
	/// <summary>
	/// Reads the per-device list of dates from PlayerPrefs and takes this user's entry by gameid.
	/// If several entries match, the last one wins, because the loop does not stop at the first.
	/// The default text, dated in 2000, is what IsToShowFirstCharge treats as never shown.
	/// </summary>
	public static void SetLastShowFirstChargeTime(){
		string key = PrefsSettingKey.LastOpenFirstCharge.ToString();
		string dateText = "10/28/2000 14:25:49";
		if (PlayerPrefs.HasKey(key)) {
			string val = PlayerPrefs.GetString(key);
			FirstChargeLocalInfoes lastDateList = JsonUtility.FromJson<FirstChargeLocalInfoes>(val);
			foreach(FirstChargeLocalInfo info in lastDateList.list){
				if(info.id == NowUser.gameid){
					dateText = info.lastDate;
				}
			}
		}
		// Parses with the current culture, matching the ToString output written by
		// SaveLastShowFirstChargeTime; if parsing fails, TryParse sets DateTime.MinValue.
		DateTime.TryParse (dateText, out LastShowFirstCharge);
	}
	/// <summary>
	/// Stamps the current time, merges it into the stored list through ChangeLastDate and writes
	/// the whole list back, so other accounts on the device keep their dates.
	/// </summary>
	public static void SaveLastShowFirstChargeTime(){
		string key = PrefsSettingKey.LastOpenFirstCharge.ToString();
		LastShowFirstCharge = DateTime.Now;
		string dateText = LastShowFirstCharge.ToString ();
		FirstChargeLocalInfoes lastDateList = new FirstChargeLocalInfoes ();
		if (PlayerPrefs.HasKey(key)) {
			string val = PlayerPrefs.GetString(key);
			lastDateList = JsonUtility.FromJson<FirstChargeLocalInfoes>(val);
		}
		lastDateList.ChangeLastDate (NowUser.gameid, dateText);
		GameCenter.SavePrefsSettings (PrefsSettingKey.LastOpenFirstCharge, JsonUtility.ToJson (lastDateList));
	}
	/// <summary>
	/// Updates the countdown only while a timeout issue is active.
	/// </summary>
	public static void SetNowSystemTimeoutIssueTimeLeft(int secondes){
		if (SystemConnectionStatus.isOnTimeOutIssue) {
			WINDOW.SetLoadingTip (secondes.ToString());
		}
	}
	/// <summary>
	/// Either alert sends the user back to login when closed; the text differs when POST reports
	/// the socket was closed on timeout.
	/// </summary>
	public static void NetworkOnOffline(){
		WINDOW.LoadingEnd();
		if (POST.IsSocketClosedOnTimeOut()) {
			ALERT.CreatWarningBox (DD.GetText ("S_SystemOnOfflineByTimeOut"), GotoLoginScene, DD.GetText ("T_NormalAlert"));
		} else {
			ALERT.CreatWarningBox (DD.GetText ("S_SystemOnOffline"), GotoLoginScene, DD.GetText ("T_NormalAlert"));
		}
	}
	/// <summary>
	/// Recomputes every lobby badge. The torpedo badge stays off once taskSign[1] is 1, which
	/// onUserNotifyAction sets after the bag has been opened.
	/// </summary>
	public static void CheckUserNotifySign(){
		if (NowUserNotifySign == null) {
			NowUserNotifySign = new UserNotifySign ();
		}
		if (NowUser.taskSign[1] != 1) {
			NowUserNotifySign.notifyHasTorpedo = NowUser.HasTorpedo();
		} else {
			NowUserNotifySign.notifyHasTorpedo = false;
		}
		NowUserNotifySign.notifyNewMail = IsUserHasUnreadMail ();
		NowUserNotifySign.notifyBatteryUpgrade = IsUserEnoughForBatteryUpgrade ();
		NowUserNotifySign.notifyEventIsReady = IsUserHasReadyEvent ();
	}
	public static void CheckUserNotifySignBatteryUpgrade(){
		NowUserNotifySign.notifyBatteryUpgrade = IsUserEnoughForBatteryUpgrade ();
	}
	/// <summary>
	/// Keeps the count at zero or above when hits arrive for bullets that were not counted, for
	/// example after RegistFireControl reset the count.
	/// </summary>
	public static void RemoveBulletFromBulletList(){
		NowUserBulletFireCount--;
		if(NowUserBulletFireCount < 0){
			NowUserBulletFireCount = 0;
		}
	}
	/// <summary>
	/// Unknown pool types map to null and are ignored; known ones go through the PathologicalGames
	/// PoolManager pool of that name.
	/// </summary>
	public static void PutIntoPool(SystemPoolType type, Transform trans){
		string poolName = getPoolName(type);
		if (poolName != null) {
			PoolManager.Pools[poolName].Despawn(trans);
		}
	}
	public static Transform GetFromtoPool(SystemPoolType type, Transform trans){
		string poolName = getPoolName(type);
		if (poolName != null) {
			return PoolManager.Pools[poolName].Spawn(trans);
		}
		return null;
	}
	/// <summary>
	/// Spawns the database prefab for the fish id and returns null when the id has no prefab.
	/// </summary>
	public static Transform GetFromtoPool(SystemPoolType type, string fishId){
		GameObject target = GD.GetFishPrefab(fishId);
		if(target == null){
			return null;
		}
		string poolName = getPoolName(type);
		if (poolName != null) {
			return PoolManager.Pools[poolName].Spawn(target.transform);
		}
		return null;
	}
	/// <summary>
	/// Broadcasts and world speaker lines are only shown in the Game or Lobby state; world speaker
	/// text is prefixed with the sender's name.
	/// </summary>
	public static void SystemOnBroadcast(string userName, string content){
		if(IsState(SystemStatus.Game) || IsState(SystemStatus.Lobby)){
			WINDOW.OnBroadcast(content);
		}
	}
	public static void SystemOnWorldSpeaker(string userName, string content){
		if(IsState(SystemStatus.Game) || IsState(SystemStatus.Lobby)){
			content = userName + " : " + content;
			WINDOW.OnWorldSpeaker(content);
		}
	}
	public static void SystemOnScreenBarrage(string userName, int type, string itemId, int itemCount, string desc = null){
		if(IsState(SystemStatus.Game) || IsState(SystemStatus.Lobby)){
			IdWithCount item = new IdWithCount(itemId,itemCount);
			WINDOW.OnScreenBarrage(userName, type, item, desc);
		}
	}
	public static void RefreshWindow(WindowType type){
		WINDOW.OnRefresh(type);
	}
	/// <summary>
	/// Clears the cached mail before sending the request, so replies stored through StoreUserMail
	/// rebuild the list from empty.
	/// </summary>
	public static void QueryAllMail(){
		NowUserMailList = new Dictionary<string, MailInfo>();
		IsOnQueryAllMail = true;
		POST.MsgOut(NetMessageType.MailList, 1, 4);
	}
	/// <summary>
	/// Returns false and keeps the first copy when the id is already stored.
	/// </summary>
	public static bool StoreUserMail(MailInfo info){
		if (NowUserMailList.ContainsKey (info.id)) {
			return false;
		}
		NowUserMailList.Add (info.id, info);
		return true;
	}
	/// <summary>
	/// Handles the back key per scene. In game it asks to leave PvP or to return to the lobby. In
	/// the lobby, some EvroTix forks do nothing or hand quitting to the SDK; otherwise it asks to
	/// quit when command-line test login is on, or to return to login. On the login scene, the
	/// BaiduVersion and LenovoVersion forks quit through the SDK, and others ask to quit.
	/// </summary>
	public static void UserOnAndroidEscapeKey(){
		switch(NowSceneType){
		case SystemSceneType.Game:
			if(IsPvpGameScene()){
				ALERT.CreatAlertBox(DD.GetText("S_QuitPvp"),UserOnQuitPvpSceneConfirm, DD.GetText("T_NormalAlert"));
			}else{
				ALERT.CreatAlertBox(DD.GetText("S_GoToLobbyComfirm"), GotoLobbyScene, DD.GetText("T_NormalAlert"));
			}
			break;
		case SystemSceneType.Lobby:
			if(
				IsNowBranch( BranchIdentifier.EvroTix ) && 
				!IsNowFork( ForkIdentifier.OriginalVersion ) 
				){
				switch(NowForkInfo.lobbyEscapeAction){
				case ForkOnLobbyEscape.Normal:
					break;
				case ForkOnLobbyEscape.DoNothing:
					return;
				case ForkOnLobbyEscape.CallSdkQuit:
					CallAndroid("SDKQuit");
					return;
				}
			}
			bool isCommandLine = false;
			if(GS.DebugSetting.IsTestCommandLineLogin){
				isCommandLine = true;
			}
			if(isCommandLine){
				ALERT.CreatAlertBox(DD.GetText("S_QuitGameComfirm"),Application.Quit, DD.GetText("T_NormalAlert"));
			}else{
				// Resets the connection status before offering the return to login.
				SystemConnectionStatus.initNew();
				ALERT.CreatAlertBox(DD.GetText("S_GoToLoginComfirm"), GotoLoginScene, DD.GetText("T_NormalAlert"));
			}
			break;
		case SystemSceneType.Login:
			SystemConnectionStatus.initNew();
			if( IsNowFork( ForkIdentifier.BaiduVersion ) || IsNowFork( ForkIdentifier.LenovoVersion )){
				CallAndroid("SDKQuit");
				return;
			}
			ALERT.CreatAlertBox(DD.GetText("S_QuitGameComfirm"),QuitGame, DD.GetText("T_NormalAlert"));
			break;
		}
	}
	#endregion
	#region >> ==================== Android交互
	/// <summary>
	/// Entry point for string messages from Android; JSON that fails to parse is logged and
	/// dropped.
	/// </summary>
	public static void OnBaseMessage(string json){
		Debug.Log("[GAME CENTER] Get Message ::  Info : " + json);
		try{
			AndroidTransMessage info = JsonUtility.FromJson<AndroidTransMessage>(json);
			OnBaseMessage(info);
		}
		catch (Exception e){
			Debug.Log ("[GAME CENTER] Get Message :: Error : " + e.ToString ());
		}
	}
	/// <summary>
	/// Type codes: 0 quits; 1 sets the game version; 2 and 3 set Mid and Sid; 4 and 5 record
	/// whether WeChat and QQ auth is stored; 101 resets fork auth; 102 returns to login. Any other
	/// code is ignored.
	/// </summary>
	public static void OnBaseMessage(AndroidTransMessage msg){
		switch(msg.type){
		case 0:
			Application.Quit();
			break;
		case 1:
			NowGameVersion = msg.message;
			break;
		case 2:
			string midString = msg.message;
			// A value stored on an earlier run wins over the incoming one, and the first value
			// received is saved for later runs.
			if(IsStoredMid){
				midString = PlayerPrefs.GetString(PrefsSettingKey.StoreMid.ToString());
			}else{
				SavePrefsSettings(PrefsSettingKey.StoreMid, midString);
			}
			NowBranchSetting.SetServerSetting("Mid", midString);
			break;
		case 3:
			string sidString = msg.message;
			if(IsStoredSid){
				sidString = PlayerPrefs.GetString(PrefsSettingKey.StoreSid.ToString());
			}else{
				SavePrefsSettings(PrefsSettingKey.StoreSid, sidString);
			}
			NowBranchSetting.SetServerSetting("Sid", sidString);
			break;
		case 4:
			IsStoredWechatAuth = msg.message == "0";
			break;
		case 5:
			IsStoredQQAuth = msg.message == "0";
			break;
		case 101:
			ResetForkAuth();
			break;
		case 102:
			GotoLoginScene();
			break;
		}
	}
	#endregion
	#region >> ==================== 获取Server设置
	/// <summary>
	/// Pushes server prices and descriptions into the item database, then updates the cached skill
	/// settings so their cost and duration follow the server. The new durations are also copied
	/// into NowFireStatus when it already exists.
	/// </summary>
	public static void SetSkillInfoFromServer(ServerSkillInfoList list){
		foreach (ServerSkillInfo info in list.infos) {
			GD.SetItemInfoBuyValue(info.itemId, info.diamond);
			GD.SetItemInfoDesc(info.itemId, info.desc);
			SkillSettingInfo skillInfo = GetSkillInfo(info.itemId);
			if(skillInfo != null){
				skillInfo.SetCost(info.diamond);
				skillInfo.SetDuration(info.ts);
			}
		}
		if(NowFireStatus != null){
			NowFireStatus.rageDuration = GetSkillInfo(SkillType.Rage).duration;
			NowFireStatus.autoDuration = GetSkillInfo(SkillType.Auto).duration;
			NowFireStatus.lockDuration = GetSkillInfo(SkillType.Lock).duration;
		}
	}
	#endregion
	#region >> ==================== 关于Bullet Id的方法
	/// <summary>
	/// Returns the current number, then advances it and wraps to 0. For example, with a maximum of
	/// 10000 and current value 9999, it returns "9999" and the next call returns "0".
	/// </summary>
	public static string GetBulletId(){
		int bulletId = nowBulletId;
		nowBulletId++;
		if(nowBulletId >= GS.BulletIdMaxNumber){
			nowBulletId = 0;
		}
		return bulletId.ToString();
	}
	/// <summary>
	/// A null id gives three null entries. Otherwise the result is the id plus two suffixed
	/// variants, the same scheme robots register for batteryIndex 1 in onRobotShoot.
	/// </summary>
	public static string[] GetTripleBulletId(string bulletId){
		if (bulletId == null) {
			return new string[3];
		}
		return new string[3]{
			bulletId, 
			bulletId + GS.TripleBulletIdSuffix[0],
			bulletId + GS.TripleBulletIdSuffix[1]
		};
	}
	#endregion
	#region >> ==================== 设置本地是否已经有三方平台Auth状态
	/// <summary>
	/// The Sollaren branch reads its flags from LocalUserAuth. Other branches ask Android, which
	/// answers later through OnBaseMessage types 4 and 5.
	/// </summary>
	public static void GetLocalAuthStatus(){
		Debug.Log("[GAME CENTER] Get Local Auth Status.");
		if(IsNowBranch(BranchIdentifier.Sollaren)){
			IsStoredQQAuth = LocalUserAuth.IsHaveAuth((int)LoginPlatType.SollaRenQQ);
			IsStoredWeiboAuth = LocalUserAuth.IsHaveAuth((int)LoginPlatType.SollaRenWeibo);
		} else {
			CallAndroid("GetAuthStatus");
		}
	}
	#endregion
	#region >> ==================== 标记需要屏蔽的IP地址
	public static void SetAttributeForFilteredIP(){
	}
	#endregion
	#region >> ==================== 消息阻截器
	/// <summary>
	/// Must run before isOutMessageProtectTime, which reads both dictionaries. Ids in
	/// GS.MessageProtectTimeList must be unique, because Dictionary.Add throws on a duplicate.
	/// </summary>
	public static void InitMessageProtectSystem(){
		MessageProtectDurationList = new Dictionary<string, int> ();
		foreach(IdWithCount info in GS.MessageProtectTimeList){
			MessageProtectDurationList.Add(info.id,info.count);
		}
		MessageProtectTimeList = new Dictionary<string, DateTime>();
	}
	/// <summary>
	/// Allows a send when the key was never sent or when its last accepted send is older than its
	/// interval, and records the time only when it allows one. For example, with 1000 ms, sends at
	/// 0 ms and 1200 ms pass, while one at 500 ms is blocked and does not move the window.
	/// </summary>
	static bool isOutMessageProtectTime(string messageKey){
		bool isOut = false;
		DateTime now = System.DateTime.Now;
		if(MessageProtectTimeList.ContainsKey(messageKey)){
			if(now.Subtract(MessageProtectTimeList[messageKey]).TotalMilliseconds > MessageProtectDurationList[messageKey]){
				isOut = true;
			}else{
				isOut = false;
			}
		}else{
			isOut = true;
		}
		if(isOut){
			MessageProtectTimeList[messageKey] = now;
		}else{
			Debug.Log("Not Send Message: "+messageKey);
		}

		return isOut;
	}
	#endregion
	#region >> ==================== 本地化设置存储代码
	public static void SetSoundMusic(bool isOn){
		soundMusicOn = isOn;
		SavePrefsSettings(PrefsSettingKey.SoundMusicOn, isOn);
	}
	public static void SetSoundEffect(bool isOn){
		soundEffectOn = isOn;
		SavePrefsSettings(PrefsSettingKey.SoundEffectOn, isOn);
	}
	public static void SetSoundBullet(bool isOn){
		soundBulletOn = isOn;
		SavePrefsSettings(PrefsSettingKey.SoundBulletOn, isOn);
	}
	/// <summary>
	/// Loads the sound flags, writing defaults when they are missing. It then applies any stored
	/// server addresses, branch-specific cached JSON tables, stored Sollaren auth and saved
	/// credentials. It also creates LOG.
	/// </summary>
	public static void GetPrefsSettings(){
		string key;
		key = PrefsSettingKey.SoundMusicOn.ToString();
		if(PlayerPrefs.HasKey(key)){
			soundMusicOn = PlayerPrefs.GetInt(key) == 1;
		}else{
			SavePrefsSettings(PrefsSettingKey.SoundMusicOn, soundMusicOn);
		}
		key = PrefsSettingKey.SoundEffectOn.ToString();
		if(PlayerPrefs.HasKey(key)){
			soundEffectOn = PlayerPrefs.GetInt(key) == 1;
		}else{
			SavePrefsSettings(PrefsSettingKey.SoundEffectOn, soundEffectOn);
		}
		key = PrefsSettingKey.SoundBulletOn.ToString();
		if(PlayerPrefs.HasKey(key)){
			soundBulletOn = PlayerPrefs.GetInt(key) == 1;
		}else{
			SavePrefsSettings(PrefsSettingKey.SoundBulletOn, soundBulletOn);
		}
		key = PrefsSettingKey.ServerAddress.ToString();
		if(PlayerPrefs.HasKey(key)){
			string val = PlayerPrefs.GetString(key);
			// The stored value is MiniJSON text holding nowLoginServerAddress as a string and the
			// two address lists as arrays; the casts throw if those keys hold other types.
			Hashtable serverInfo = (Hashtable)MiniJSON.jsonDecode (val);

			string nowLoginServerAddress = (string)serverInfo["nowLoginServerAddress"];
			NowBranchSetting.SetServerProvideLoginServerAddress(nowLoginServerAddress);

			ArrayList storedBackupAddresses = (ArrayList)serverInfo["nowLoginServerBackupAddress"];
			List<string> backupAddressList = new List<string>();
			if(storedBackupAddresses.Count > 0){
				foreach(string adr in storedBackupAddresses){
					backupAddressList.Add(adr);
				}
			}
			string[] nowLoginServerBackupAddress = backupAddressList.ToArray();
			if(nowLoginServerBackupAddress.Length > 0){
				NowBranchSetting.SetServerProvideLoginServerBackupAddress(nowLoginServerBackupAddress);
			}

			ArrayList storedGameAddresses = (ArrayList)serverInfo["nowGameServerAddress"];
			List<string> gameAddressList = new List<string>();
			if(storedGameAddresses.Count > 0){
				foreach(string adr in storedGameAddresses){
					gameAddressList.Add(adr);
				}
			}
			string[] nowGameServerAddress = gameAddressList.ToArray();
			if(nowGameServerAddress.Length > 0){
				NowBranchSetting.SetGameServerAddress(nowGameServerAddress);
			}
			// Allows one retry per game server address plus one: two stored addresses give 3, and
			// an empty list gives 1.
			GS.SocketMaxRetryCount = nowGameServerAddress.Length + 1;
		}
		// Only these two branches cache the diamond price and the PvP, lottery, battery upgrade
		// and level tables; each debug flag leaves the built-in table in place.
		if( 
			IsNowBranch( BranchIdentifier.EvroTix ) || 
			IsNowBranch( BranchIdentifier.Sollaren )
		){
			key = PrefsSettingKey.PreDiamondCostCoin.ToString();
			if(PlayerPrefs.HasKey(key)){
				PreDiamondCostCoin = PlayerPrefs.GetInt(key);
				NowBranchSetting.SetPreDiamondCostCoin(PreDiamondCostCoin);
			}
			if (!GS.DebugSetting.DonotUpdatePvpInfo) {
				key = PrefsSettingKey.PvpInfoJSON.ToString ();
				if (PlayerPrefs.HasKey (key)) {
					string val = PlayerPrefs.GetString (key);
					GD.SetPvpInfo (val);
				}
			}
			if (!GS.DebugSetting.DonotUpdateLotteryInfo) {
				key = PrefsSettingKey.LotteryInfoJSON.ToString ();
				if (PlayerPrefs.HasKey (key)) {
					string val = PlayerPrefs.GetString (key);
					GD.SetLotteryInfo (val);
				}
			}
			if (!GS.DebugSetting.DonotUpdateBatteryUpgradeInfo) {
				key = PrefsSettingKey.BatteryUpgradeInfoJSON.ToString ();
				if (PlayerPrefs.HasKey (key)) {
					string val = PlayerPrefs.GetString (key);
					GD.SetBatteryUpgradeInfo (val);
				}
			}
			if (!GS.DebugSetting.DonotUpdateUserLevelInfo) {
				key = PrefsSettingKey.UserLevelInfoJSON.ToString ();
				if (PlayerPrefs.HasKey (key)) {
					string val = PlayerPrefs.GetString (key);
					GD.SetUserLevelInfo (val);
				}
			}
		}
		if(IsNowBranch(BranchIdentifier.Sollaren)){
			key = PrefsSettingKey.StoreUserAuth.ToString();
			if(PlayerPrefs.HasKey(key)){
				Debug.Log ("[GAMECENTER] Has Local Auth Info.");
				string val = PlayerPrefs.GetString(key);
				LocalUserAuth.Init(val);
			}
		}
		string key_userName = PrefsSettingKey.StoreUserName.ToString();
		string key_userPass = PrefsSettingKey.StoreUserPass.ToString();
		string key_isStoreUserInfo = PrefsSettingKey.IsStoreUserInfo.ToString();
		// The saved name and password are decrypted with GS.LocalStorageMD5Key; a missing key
		// gives null.
		string val_userName = PlayerPrefs.HasKey(key_userName) ? Zalretec.EncryptIssue.DesDecrypt(PlayerPrefs.GetString(key_userName),GS.LocalStorageMD5Key) : null;
		string val_userPass = PlayerPrefs.HasKey(key_userPass) ? EncryptIssue.DesDecrypt(PlayerPrefs.GetString(key_userPass),GS.LocalStorageMD5Key)  : null;
		bool isStoreUserInfo = PlayerPrefs.HasKey(key_isStoreUserInfo) ? PlayerPrefs.GetInt(key_isStoreUserInfo) == 1 : false;
		IsStoredMid = PlayerPrefs.HasKey(PrefsSettingKey.StoreMid.ToString());
		IsStoredSid = PlayerPrefs.HasKey(PrefsSettingKey.StoreSid.ToString());
		// The object is created only once; later calls update it in place.
		if(LocalUserInfo == null){
			LocalUserInfo = new StorageUserInfo();
		}
		LocalUserInfo.updateInfo(val_userName,val_userPass,isStoreUserInfo);
		LOG = new LogControl (GS.DebugSetting.IsWriteLogFile);
	}
	/// <summary>
	/// Bools are stored as int 1 or 0, which GetPrefsSettings reads back by comparing with 1.
	/// </summary>
	public static void SavePrefsSettings(PrefsSettingKey settingKey, bool settingValue){
		PlayerPrefs.SetInt(settingKey.ToString(),settingValue ? 1 : 0);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey, int settingValue){
		PlayerPrefs.SetInt(settingKey.ToString(),settingValue);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey, float settingValue){
		PlayerPrefs.SetFloat(settingKey.ToString(),settingValue);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey, string settingValue){
		PlayerPrefs.SetString(settingKey.ToString(),settingValue);
	}
	#endregion
    #region >> ==================== 本地化登陆服务器调用代码
    /// <summary>
    /// A null name or password reports a system error instead of logging in. For non-visitor
    /// logins, the remember flag is saved, and the credentials are encrypted into PlayerPrefs only
    /// when saveLoginInfo is true. The branch then picks the login trigger; a branch without a case
    /// sends nothing.
    /// </summary>
    public static void LoginUser(String name, String password, LoginPlatType loginType = LoginPlatType.EvroTix, bool saveLoginInfo = false){
		if (name != null && password != null) {
			if (loginType != LoginPlatType.Visitor) {
				SavePrefsSettings (PrefsSettingKey.IsStoreUserInfo, saveLoginInfo);
				if (saveLoginInfo) {
					SavePrefsSettings (PrefsSettingKey.StoreUserName, Zalretec.EncryptIssue.DesEncrypt(name,GS.LocalStorageMD5Key));
					SavePrefsSettings (PrefsSettingKey.StoreUserPass, Zalretec.EncryptIssue.DesEncrypt(password,GS.LocalStorageMD5Key));
				}
				LocalUserInfo.updateInfo (name, password, saveLoginInfo);
			}
			switch (NowBranchSetting.type) {
			case BranchIdentifier.EvroTix:
				SystemConnectionStatus.triggerEvroTixLogin (name, password, loginType);
				break;
			case BranchIdentifier.SelteLor:
				SystemConnectionStatus.triggerSelteLorLogin (name, password, loginType);
				break;
			case BranchIdentifier.Torteza:
				SystemConnectionStatus.triggerTortezaLogin (name, password, loginType);
				break;
			}
		} else {
			UserOnErrorRespones(NetMessageType.LoginServer, ErrorDefine.SYSTEM, true);
		}
    }
	/// <summary>
	/// Visitor login uses the device id as the name and a fixed text as the password.
	/// </summary>
	public static void LoginUser(){
		string udid = GetUDID();
		LoginUser(udid,"LocalLogin",NowBranchSetting.GetLoginPlatType(BranchLoginType.Visitor));
	}
	public static void LoginUserWithSMS(string phoneNumber, string phoneCode){
		SystemConnectionStatus.triggerEvroTixLogin(phoneNumber, phoneCode, LoginPlatType.SMS);
	}
	public static void LoginUserWithWX(string openId, string token, string nickName){
		SystemConnectionStatus.triggerEvroTixLogin(openId, token, LoginPlatType.WeChat, nickName);
	}
	public static void LoginUserWithQQ(string openId, string token, string nickName){
		SystemConnectionStatus.triggerEvroTixLogin(openId, token, LoginPlatType.QQ, nickName);
	}
	public static void LoginUserWithFork(string openId, string token, string nickName){
		SystemConnectionStatus.triggerEvroTixLogin(openId, token, GameCenter.NowForkInfo.loginType, nickName);
	}
	/// <summary>
	/// The three auth starters share one pattern: mark a background action, arm a 120 second
	/// timeout, then ask Android. The result handlers drop any answer that arrives after that
	/// timeout has fired.
	/// </summary>
	public static void onEvroTixUserGetForkAuth(){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120,SystemTimeOutIssue.ForkAuth);
		CallAndroid("ForkGetAuth");
	}
	public static void onEvroTixUserGetWeChatAuth(){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120,SystemTimeOutIssue.WechatAuth);
		CallAndroid("WeChatGetAuth");
	}
	public static void onEvroTixUserGetQQAuth(){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120,SystemTimeOutIssue.QQAuth);
		CallAndroid("QQGetAuth");
	}
	/// <summary>
	/// Both switch arms call the same starter, so every branch takes this path.
	/// </summary>
	public static void StartWechatLogin(){
		switch(NowBranchSetting.type){
		case BranchIdentifier.EvroTix:
			onEvroTixUserGetWeChatAuth();
			break;
		default:
			onEvroTixUserGetWeChatAuth();
			break;
		}
	}
	public static void StartQQLogin(){
		switch(NowBranchSetting.type){
		case BranchIdentifier.EvroTix:
			onEvroTixUserGetQQAuth();
			break;
		default:
			onEvroTixUserGetQQAuth();
			break;
		}
	}
	/// <summary>
	/// The VivoVersion fork skips SDK auth and logs in as a visitor instead.
	/// </summary>
	public static void StartForkLogin(){
		switch(NowBranchSetting.type){
		case BranchIdentifier.EvroTix:
			if(IsNowFork(ForkIdentifier.VivoVersion)){
				LoginUser();
			}else{
				onEvroTixUserGetForkAuth();
			}
			break;
		default:
			onEvroTixUserGetForkAuth();
			break;
		}
	}
	/// <summary>
	/// Visitor login uses the stored UDID, while QQ and Weibo go through startSollaRenLogin to
	/// reuse any stored auth.
	/// </summary>
	public static void StartSollaRenLogin(LoginPlatType loginType = LoginPlatType.SollaRenVisitor){
		switch(loginType){
		case LoginPlatType.SollaRenVisitor:
			SystemConnectionStatus.triggerSollaRenAuthLogin(LoginPlatType.SollaRenVisitor,SystemConnectionStatus.storeUDID,"SollaRenLocal",string.Empty);
			break;
		case LoginPlatType.SollaRenQQ:
			startSollaRenLogin(loginType);
			break;
		case LoginPlatType.SollaRenWeibo:
			startSollaRenLogin(loginType);
			break;
		}
	}
	/// <summary>
	/// Unexpired stored auth logs in directly. Expired auth is removed from storage, which is
	/// saved, and requested again. Missing auth is simply requested.
	/// </summary>
	private static void startSollaRenLogin(LoginPlatType loginType){
		if(LocalUserAuth.IsHaveAuth((int)loginType)){
			LocalAuthInfo info = LocalUserAuth.GetAuthInfo((int)loginType);
			if(! info.IsOverExpire()){
				SystemConnectionStatus.triggerSollaRenAuthLogin(info);
			}else{
				SystemConnectionStatus.triggerSollaRenGetAuth(loginType);
				LocalUserAuth.RemoveAuthInfo((int)loginType);
				SavePrefsSettings(PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString());
			}
		}else{
			SystemConnectionStatus.triggerSollaRenGetAuth(loginType);
		}
	}
	/// <summary>
	/// Stops the login controller's coroutines and ends the pending HTTP request. It then resets
	/// the login state machine to GetGameServer, sets it to Idle and hides the loading screen.
	/// </summary>
	public static void CancelSollaRenLogin(){
		GameControlOnLogin login = FindObjectOfType<GameControlOnLogin>();
		login.StopAllCoroutines();
		SystemConnectionStatus.triggerHttpRequestDone();
		login.GC.resetState(SystemLoginStatus.GetGameServer);
		login.GC.setState(SystemLoginStatus.Idle);
		WINDOW.LoadingEnd();
	}
	/// <summary>
	/// Saves the whole auth store after each addition so that a restart can log in without a new
	/// auth.
	/// </summary>
	public static void GotSollaRenAuthLogin(LocalAuthInfo info){
		LocalUserAuth.AddAuthInfo(info);
		SavePrefsSettings(PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString());
	}
	/// <summary>
	/// The fork settings decide whether a reset returns to login, calls the SDK, does both, or does
	/// neither.
	/// </summary>
	public static void ResetForkAuth(){
		Debug.Log("[GAMECENTER] Reset Fork Auth Info!");
		if(NowForkInfo.resetAuthGoLogin){
			GotoLoginScene();
		}
		if(NowForkInfo.resetAuthCallFunc){
			CallAndroid("ForkResetAuth");
		}
	}
	public static void NotifyForkLoginReady(){
		Debug.Log("[GAME CENTER] Notify Fork Login Ready!");
		CallAndroid("ForkLoginReady");
	}
	#endregion
    #region >> ==================== 三方平台Android相关
    /// <summary>
    /// A JSON parse failure is reported as an auth failure.
    /// </summary>
    public static void UserOnWechatAuthResult(string json){
		try{
			AndroidTransWeChatAuthResultInfo info = JsonUtility.FromJson<AndroidTransWeChatAuthResultInfo>(json);
			UserOnWechatAuthResult(info);
		}
		catch (Exception e){
			Debug.Log ("[GAME CENTER] Get Message :: WeChat Auth :: JSON Error :" + e.ToString ());
			UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_FAIL));
		}
	}
	/// <summary>
	/// Result codes are 0 success, -1 fail, -2 cancel and -4 cannot start; any other code only
	/// clears the timeout. A success still fails when the token or openid is empty, and the
	/// nickname is URL-escaped before login.
	/// </summary>
	public static void UserOnWechatAuthResult(AndroidTransWeChatAuthResultInfo result){
		IsOnBackStageAction = false;
		// A late answer after a timeout is dropped, because the timeout has already reported an
		// error; the background flag is still cleared first.
		if (SystemConnectionStatus.isTriggerdTimeout) {
			Debug.Log("[GAME CENTER] Wechat Auth Droped For Timeout!");
			return;
		}
		SystemConnectionStatus.triggerClearTimeOut();
		switch (result.result) {
		case 0:
			if(string.IsNullOrEmpty(result.access_token) || string.IsNullOrEmpty(result.openid)){
				Debug.Log ("[GAME CENTER] Get Message :: WeChat Auth :: Info Error : Missing Item");
				UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_FAIL));
			}else{
				LoginUserWithWX(result.openid,result.access_token,WWW.EscapeURL(result.nick_name));
			}
			break;
		case -1:
			Debug.Log ("[GAME CENTER] Get Message :: WeChat Auth Fail");
			UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_FAIL));
			break;
		case -2:
			Debug.Log ("[GAME CENTER] Get Message :: WeChat Auth Cacel");
			UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_CACEL));
			break;
		case -4:
			Debug.Log ("[GAME CENTER] Get Message :: WeChat Auth Can Not Start");
			UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_CANNOTSTART));
			break;
		}
	}
	/// <summary>
	/// QQ results arrive in the same message type as WeChat auth results.
	/// </summary>
	public static void UserOnQQAuthResult(string json){
		try{
			AndroidTransWeChatAuthResultInfo info = JsonUtility.FromJson<AndroidTransWeChatAuthResultInfo>(json);
			UserOnQQAuthResult(info);
		}
		catch (Exception e){
			Debug.Log ("[GAME CENTER] Get Message :: QQ Auth :: JSON Error :" + e.ToString ());
			UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_FAIL));
		}
	}
	/// <summary>
	/// Same flow and result codes as the WeChat handler, but reporting QQ errors and logging in
	/// through LoginUserWithQQ.
	/// </summary>
	public static void UserOnQQAuthResult(AndroidTransWeChatAuthResultInfo result){
		IsOnBackStageAction = false;
		if (SystemConnectionStatus.isTriggerdTimeout) {
			Debug.Log("[GAME CENTER] QQ Auth Droped For Timeout!");
			return;
		}
		SystemConnectionStatus.triggerClearTimeOut();
		switch (result.result) {
		case 0:
			if(string.IsNullOrEmpty(result.access_token) || string.IsNullOrEmpty(result.openid)){
				Debug.Log ("[GAME CENTER] Get Message :: QQ Auth :: Info Error : Missing Item");
				UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_FAIL));
			}else{
				LoginUserWithQQ(result.openid,result.access_token,WWW.EscapeURL(result.nick_name));
			}
			break;
		case -1:
			Debug.Log ("[GAME CENTER] Get Message :: QQ Auth Fail");
			UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_FAIL));
			break;
		case -2:
			Debug.Log ("[GAME CENTER] Get Message :: QQ Auth Cacel");
			UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_CACEL));
			break;
		case -4:
			Debug.Log ("[GAME CENTER] Get Message :: QQ Auth Can Not Start");
			UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_CANNOTSTART));
			break;
		}
	}
	public static void UserOnForkAuthResult(string json){
		try{
			AndroidTransWeChatAuthResultInfo info = JsonUtility.FromJson<AndroidTransWeChatAuthResultInfo>(json);
			UserOnForkAuthResult(info);
		}
		catch (Exception e){
			Debug.Log ("[GAME CENTER] Get Message :: Fork Auth :: JSON Error :" + e.ToString ());
			UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL));
		}
	}
	/// <summary>
	/// Same flow as WeChat auth but with no -4 case; success logs in with the fork's own login
	/// type.
	/// </summary>
	public static void UserOnForkAuthResult(AndroidTransWeChatAuthResultInfo result){
		IsOnBackStageAction = false;
		if (SystemConnectionStatus.isTriggerdTimeout) {
			Debug.Log("[GAME CENTER] FORK Auth Droped For Timeout!");
			return;
		}
		SystemConnectionStatus.triggerClearTimeOut();
		switch (result.result) {
		case 0:
			if(string.IsNullOrEmpty(result.access_token) || string.IsNullOrEmpty(result.openid)){
				Debug.Log ("[GAME CENTER] Get Message :: Fork Auth :: Info Error : Missing Item");
				UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL));
			}else{
				LoginUserWithFork(result.openid,result.access_token,WWW.EscapeURL(result.nick_name));
			}
			break;
		case -1:
			Debug.Log ("[GAME CENTER] Get Message :: Fork Auth Fail");
			UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL));
			break;
		case -2:
			Debug.Log ("[GAME CENTER] Get Message :: Fork Auth Cacel");
			UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_CANCEL));
			break;
		}
	}
	/// <summary>
	/// After clearing, GetLocalAuthStatus refreshes the stored-auth flags.
	/// </summary>
	public static void CancelQQAuth(){
		Debug.Log("[GAME CENTER] Cancel QQ Auth Status.");
		if(IsNowBranch(BranchIdentifier.Sollaren)){
			LocalUserAuth.RemoveAuthInfo((int)LoginPlatType.SollaRenQQ);
			SavePrefsSettings(PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString());
		} else {
			CallAndroid("QQClean");
		}
		GetLocalAuthStatus();
	}
	public static void CancelWeChatAuth(){
		Debug.Log("[GAME CENTER] Cancel WeChat Auth Status.");
		CallAndroid("WXClean");
		GetLocalAuthStatus();
	}
	public static void CancelWeiboAuth(){
		Debug.Log("[GAME CENTER] Cancel Weibo Auth Status.");
		if(IsNowBranch(BranchIdentifier.Sollaren)){
			LocalUserAuth.RemoveAuthInfo((int)LoginPlatType.SollaRenWeibo);
			SavePrefsSettings(PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString());
		}
		GetLocalAuthStatus();
	}
	#endregion
    #region >> ==================== 本地化注册服务器调用代码
    /// <summary>
    /// The trigger returns false when it rejects the input; a false return shows the WRONG_COPY
    /// error text and resets the matching phone code button.
    /// </summary>
    public static void onEvroTixUserSendPhoneCodeForFastRegister(String phoneNumber){
		if(! SystemConnectionStatus.triggerEvroTixSendPhoneCode(phoneNumber,ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode)){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode, DD.GetErrorText(ErrorDefine.WRONG_COPY));
		}
    }
    public static void onEvroTixUserSendPhoneCodeForNormalRegister(String phoneNumber, String idCard, String email, String userName){
		if(! SystemConnectionStatus.triggerEvroTixSendPhoneCode(phoneNumber,ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode,idCard, email, userName)){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode, DD.GetErrorText(ErrorDefine.WRONG_COPY));
		}
	}
	public static void onEvroTixUserSendPhoneCodeForComfirmLogin(String phoneNumber){
		if(! SystemConnectionStatus.triggerEvroTixSendPhoneCode(phoneNumber,ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode)){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode, DD.GetErrorText(ErrorDefine.WRONG_COPY));
		}
	}
    public static void onEvroTixUserFastRegister(String phoneNumber, String phoneCode, String userPass){
		if(! SystemConnectionStatus.triggerEvroTixFastRegister(phoneNumber,phoneCode,userPass)){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixFastRegister, DD.GetErrorText(ErrorDefine.WRONG_COPY));
		}
    }
    public static void onEvroTixUserNormalRegister(String userName, String idCard, String email, String phoneNumber, String phoneCode, String userPass, String nickName){
		if(! SystemConnectionStatus.triggerEvroTixNormalRegister(userName,idCard,email,phoneNumber,phoneCode,userPass,nickName)){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixNormalRegister, DD.GetErrorText(ErrorDefine.WRONG_COPY));
		}
    }
    #endregion
    #region >> ==================== 绑定手机
    public static void onEvrotixUserGetPhoneBindStatus(){
		SystemConnectionStatus.triggerEvroTixGetBindPhoneStatus();
    }
	/// <summary>
	/// Unlike the register variants, a rejected phone number shows no error here.
	/// </summary>
	public static void onEvroTixUserSendPhoneCodeForBindPhone(String phoneNumber){
		SystemConnectionStatus.triggerEvroTixSendPhoneCode(phoneNumber,ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode);
	}
	public static void onEvroTixUserBindPhone(String phoneNumber, String phoneCode){
		SystemConnectionStatus.triggerEvroTixBindPhone(phoneNumber,phoneCode,"123456");
	}
	#endregion
	#region >> ==================== 本地注册
	/// <summary>
	/// Registration turns off credential storing, records the nickname, then runs the pre-login
	/// step with its final flag set to true.
	/// </summary>
	public static void RegisterUser(String name, String password, string nickName = null){
		SavePrefsSettings(PrefsSettingKey.IsStoreUserInfo, false );
		LocalUserInfo.updateInfo( false );
		SystemConnectionStatus.triggerRigisterWithNickName(nickName);
		SystemConnectionStatus.triggerBeforeLogin(name, password, LoginPlatType.EvroTix, true);
	}
	#endregion
	#region >> ==================== 修改登录密码
	/// <summary>
	/// Visitor and WeChat logins are refused with an alert, and only the EvroTix branch sends a
	/// request.
	/// </summary>
	public static void onUserModifyLoginPassword(string oldPass, string newPass){
		if(SystemConnectionStatus.isVisitorLogin){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.VISITOR_CAN_NOT_MODIFY_PASSWORD));
		}else if(SystemConnectionStatus.isWechatLogin){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.WECHAT_CAN_NOT_MODIFY_PASSWORD));
		}else{
			switch(NowBranchSetting.type){
			case BranchIdentifier.EvroTix:
				SystemConnectionStatus.triggerEvroTixModifyLoginPassword(oldPass, newPass);
				break;
			}
		}
	}
	#endregion
	#region >> ==================== 修改二级密码
	/// <summary>
	/// Only the EvroTix branch has a handler; other branches do nothing.
	/// </summary>
	public static void onUserModifySecondPassword(string oldPass, string newPass){
		switch(NowBranchSetting.type){
		case BranchIdentifier.EvroTix:
			SystemConnectionStatus.triggerEvroTixModifySecondPassword(oldPass, newPass);
			break;
		}
	}
	#endregion
    #region >> ==================== 链接支付相关
    /// <summary>
    /// Confirm callback for onEvroTixUserChargeUnionGoodsDiamond, which must set NowPCBuyDiamondRMB
    /// first; the order id is a fresh GUID.
    /// </summary>
    private static void onEvroTixUserChargeDiamondPCComfirm(){
		POST.MsgOut( NetMessageType.EvroTixOrder, NowPCBuyDiamondRMB, 2, System.Guid.NewGuid().ToString(), "6" );
		WINDOW.LoadingStart();
	}
	/// <summary>
	/// Throttled by the EVROTIXCHECKMONEY key. When allowed, it joins the bank and starts the money
	/// check timer.
	/// </summary>
	public static void onEvroTixUserCheckMoney(){
		if (isOutMessageProtectTime ("EVROTIXCHECKMONEY")) {
			IsOnEvroTixCheckMoney = true;
			POST.MsgOut (NetMessageType.BankJoin);
			TIMER.StartCheckMoney ();
		}
	}
	/// <summary>
	/// Opens an external payment page in the browser, with the stored user name in the query.
	/// </summary>
	public static void onEvroTixUserPCCharge(){
		Application.OpenURL( "https://pay.example/pay/Alipay.aspx?game=3DFish&username=" + SystemConnectionStatus.storeUserInfo.userName);
	}
	public static void onEvroTixUserScanForLoginPc(string clientId){
		SystemConnectionStatus.triggerEvroTixLoginFromMobile(clientId);
	}
	/// <summary>
	/// On the EvroTix branch, maps the chosen platform to a pay type, with Direct using the fork's
	/// pay type. Other branches send a plain Buy message with the price.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsCoin(UnionGoodsInfo goods, ChargePlatType platType){
		if(IsNowBranch(BranchIdentifier.EvroTix)){
			UnionGoodsPayType payType = UnionGoodsPayType.Alipay;
			switch(platType){
			case ChargePlatType.WeChat:
				payType = IsUseHeepayForWeChat ? UnionGoodsPayType.HeepayWechat : UnionGoodsPayType.Wechat;
				break;
			case ChargePlatType.Ali:
				payType = UnionGoodsPayType.Alipay;
				break;
			case ChargePlatType.IOS:
				payType = UnionGoodsPayType.IosIAP;
				break;
			case ChargePlatType.Direct:
				payType = NowForkInfo.payType;
				break;
			}
			SystemConnectionStatus.triggerEvroTixUnionGoodsGetOrder(goods,payType);
		}else{
			POST.MsgOut( NetMessageType.Buy, goods.rmbValue, 1 );
		}
	}
	/// <summary>
	/// Stores the price for the confirm callback and asks the user before ordering.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsDiamond(UnionGoodsInfo goods){
		NowPCBuyDiamondRMB = goods.rmbValue;
		WINDOW.LoadingEnd();
		ALERT.CreatAlertBox(DD.GetText("S_PCBuyDiamondComfirm"),onEvroTixUserChargeDiamondPCComfirm, DD.GetText("T_NormalAlert"));
	}
	/// <summary>
	/// When throttled, replays the last store status with passGetGoods set, so the shop refreshes
	/// from what it already has instead of asking the server again.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsRequestMarket(){
		if (isOutMessageProtectTime ("UNIONGOODSGETGOODS")) {
			SystemConnectionStatus.triggerSetTimeOut(30,SystemTimeOutIssue.UnionGoodsGetGoods);
			SystemConnectionStatus.triggerEvroTixUnionGoodsGetStatus ();
		} else {
			onEvroTixUserChargeUnionGoodsStatus(NowStoreStatus,true);
		}
	}
	/// <summary>
	/// Status 0 shows the Apple store, and 1 and 2 turn the HeepayWechat route for WeChat off and
	/// on; other values change nothing. The method then either refreshes the shop directly or asks
	/// for the goods list.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsStatus(int status, bool passGetGoods = false){
		NowStoreStatus = status;
		switch (status) {
		case 0:
			IsShowAppleStore = true;
			break;
		case 1:
			IsUseHeepayForWeChat = false;
			break;
		case 2:
			IsUseHeepayForWeChat = true;
			break;
		}
		if (passGetGoods) {
			onEvroTixUserChargeUnionGoodsGotGoods ();
		} else {
			SystemConnectionStatus.triggerEvroTixUnionGoodsGetGoods ();
		}
	}
	/// <summary>
	/// Clears the 30 second timeout armed by the market request.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsGotGoods(){
		SystemConnectionStatus.triggerClearTimeOut();
		WINDOW.OnRefreshSpecial(WindowType.ShopWindow);
	}
	public static void onEvroTixUserChargeMoney(string json){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120,SystemTimeOutIssue.PayMoneyWechat);
		CallAndroid("EvroTixChargeMoney", json);
	}
	/// <summary>
	/// The steps run in order: arm the timeout, tell the server about the order, register it
	/// locally as pending through onCheckOrderFail (which adds unknown orders with retry count 0),
	/// then open the SDK. The local record lets onRetryCheckOrder ask about the order later even if
	/// the SDK never returns. The amount recorded is storePayMoney × 100.
	/// </summary>
	public static void onEvroTixUserChargeMoneyWeChatHeePay(string order, string json){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120,SystemTimeOutIssue.PayMoneyWechatHeePay);
		POST.MsgOut( NetMessageType.EvroTixOrder, SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType, order, "5" );
		onCheckOrderFail (order, null, SystemConnectionStatus.storePayMoney * 100, 5);
		CallAndroid("EvroTixChargeMoneyWeChatHeePay", json);
	}
	/// <summary>
	/// Same sequence as the HeepayWechat variant, with order type 2.
	/// </summary>
	public static void onEvroTixUserChargeMoneyAli(string order, string json){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120,SystemTimeOutIssue.PayMoneyAli);
		POST.MsgOut( NetMessageType.EvroTixOrder, SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType,order, "2");
		onCheckOrderFail (order, null, SystemConnectionStatus.storePayMoney * 100, 2);
		CallAndroid("EvroTixChargeMoneyAli", json);
	}
	/// <summary>
	/// The fork's order type string is sent as is and also parsed as the local pay type, so it must
	/// hold an integer.
	/// </summary>
	public static void onEvroTixUserChargeMoneyFork(string order, string json){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120,SystemTimeOutIssue.PayMoneyFork);
		POST.MsgOut( NetMessageType.EvroTixOrder, SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType, order, NowForkInfo.messageEvroTixOrderType);
		onCheckOrderFail (order, null, SystemConnectionStatus.storePayMoney * 100, int.Parse (NowForkInfo.messageEvroTixOrderType));
		CallAndroid("EvroTixChargeMoneyFork", json);
	}
	/// <summary>
	/// Unlike the Android paths, this sets no background flag and registers no local order; that
	/// happens in onEvroTixUserChargeMoneyIosDone.
	/// </summary>
	public static void onEvroTixUserChargeMoneyIos(string order){
		SystemConnectionStatus.triggerSetTimeOut(120,SystemTimeOutIssue.PayMoneyIos);
		POST.MsgOut( NetMessageType.EvroTixOrder, SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType,order, "3");
	}
	/// <summary>
	/// Carries on even after a timeout: the order is registered with the transaction id and the
	/// receipt is still sent for checking.
	/// </summary>
	public static void onEvroTixUserChargeMoneyIosDone(string transctionId, string transctionData){
		IsOnBackStageAction = false;
		if (! SystemConnectionStatus.isTriggerdTimeout) {
			SystemConnectionStatus.triggerClearTimeOut();
		}else{
			Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!");
		}
		onCheckOrderFail (SystemConnectionStatus.storePayOrder, transctionId, SystemConnectionStatus.storePayMoney * 100, 3);
		SystemConnectionStatus.triggerEvroTixIosPayMoney(transctionId, transctionData);
	}
	/// <summary>
	/// Base64-decodes the receipt and collects every double-quoted run in order, then returns the
	/// item that follows the first one equal to environment. For example, {"environment":"Sandbox"}
	/// yields Sandbox. Returns empty when there is no such key or nothing follows it.
	/// </summary>
	public static string onIosTransctionGetEnvironment(string transctionData){
		string result = string.Empty;
		string json = Zalretec.EncryptIssue.Base64Decrypt(transctionData,0);
		Debug.Log("[GAMECENTER] Transction Recipe Data JSON : " + json);

		bool isTextMode = false;
		int index = 0;
		int textStart = 0;
		int textEnd = 0;
		List<string> itemList = new List<string>();
		foreach(char c in json){
			if(c == '\"'){
				if(isTextMode){
					textEnd = index;
					isTextMode = false;
					itemList.Add(json.Substring(textStart + 1, textEnd - textStart - 1));
				}else{
					isTextMode = true;
					textStart = index;
				}
			}
			index++;
		}
		index = 0;
		int getEnvItemIndex = -1;
		if(itemList.Count > 0){
			foreach(string item in itemList){
				if(index == getEnvItemIndex){
					Debug.Log("[GAMECENTER] Transction Recipe Data environment : " + item);
					result = item;
					break;
				}
				if(item == "environment"){
					getEnvItemIndex = index + 1;
				}
				index++;
			}
		}
		return result;
	}
	/// <summary>
	/// A result after a timeout is dropped. Code -2 shows the cancel text, and every other code
	/// shows the given error text.
	/// </summary>
	public static void onEvroTixUserChargeMoneyIosFail(int status, string error){
		IsOnBackStageAction = false;
		if (! SystemConnectionStatus.isTriggerdTimeout) {
			SystemConnectionStatus.triggerClearTimeOut();
		}else{
			Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!");
			return;
		}
		switch(status){
		case -1:
			UserOnErrorRespones(NetMessageType.Buy, error);
			break;
		case -6:
			UserOnErrorRespones(NetMessageType.Buy, error);
			break;
		case -2:
			UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANCEL));
			break;
		default:
			UserOnErrorRespones(NetMessageType.Buy, error);
			break;
		}
	}
	/// <summary>
	/// Generates its own order id, tells the server, and registers the order locally before opening
	/// the SDK; the amount recorded is buyRmb × 100.
	/// </summary>
	public static void onUserChargeMoneyAli(int buyRmb, int buyType){
		string order = System.Guid.NewGuid().ToString();
		POST.MsgOut( NetMessageType.EvroTixOrder, buyRmb, buyType, order, "2" );
		onCheckOrderFail (order, null, buyRmb * 100, 2);
		AndroidTransWeChatAuthLocalPayInfo info = new AndroidTransWeChatAuthLocalPayInfo (order, buyRmb, buyType, null);
		string json = JsonUtility.ToJson(info);

		CallAndroid("EvroTixChargeMoneyAli", json);
	}
	public static void UserOnPayMoneyResult(string json){
		try{
			AndroidTransActionResult info = JsonUtility.FromJson<AndroidTransActionResult>(json);
			UserOnPayMoneyResult(info);
		}
		catch (Exception e){
			Debug.Log ("[GAME CENTER] Get Message :: WeChat Auth :: JSON Error :" + e.ToString ());
			UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
		}
	}
	/// <summary>
	/// After a timeout, the error has already been shown, so only outcomes that may have charged
	/// (0, -3, -5) still ask the server to confirm the order, without another alert. Otherwise each
	/// code shows its own message, and those same three codes also send the confirm query.
	/// </summary>
	public static void UserOnPayMoneyResult(AndroidTransActionResult result){
		IsOnBackStageAction = false;
		bool isTimeout = false;
		if (SystemConnectionStatus.isTriggerdTimeout) {
			Debug.Log("[GAME CENTER] Pay Money Result Droped For Timeout!");
			isTimeout = true;
		}
		SystemConnectionStatus.triggerClearTimeOut();
		Debug.Log ("[GAME CENTER] Get PAY MONEY Result :: " + result.result + " With Message :: " + result.errorText);
		if(isTimeout){
			switch (result.result) {
			case 0:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Succeess :: Timeout");
				POST.MsgOut(NetMessageType.EvroTixBuy,result.payOrder,null);
				break;
			case -3:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Inprogress :: Timeout");
				POST.MsgOut(NetMessageType.EvroTixBuy,result.payOrder,null);
				break;
			case -5:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Web Fishished :: Timeout");
				POST.MsgOut(NetMessageType.EvroTixBuy,result.payOrder,null);
				break;
			}
		}else{
			switch (result.result) {
			case 0:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Succeess");
				POST.MsgOut(NetMessageType.EvroTixBuy,result.payOrder,null);
				UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_DONE));
				break;
			case -1:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Fail");
				UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
				break;
			case -2:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Cancel");
				UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANCEL));
				break;
			case -3:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Inprogress");
				POST.MsgOut(NetMessageType.EvroTixBuy,result.payOrder,null);
				UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_INPROGRESS));
				break;
			case -4:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Can Not Start");
				UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANNOTSTART));
				break;
			case -5:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Web Fishished");
				POST.MsgOut(NetMessageType.EvroTixBuy,result.payOrder,null);
				UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_WEB_FINISH));
				break;
			case -6:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money UnKnow Result");
				UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_UNKNOW_RESULT));
				break;
			case -10:
				Debug.Log ("[GAME CENTER] Get Message :: Pay Money Return Error Text");
				UserOnErrorRespones(NetMessageType.Buy, result.errorText);
				break;
			}
		}
	}
	public static void UserOnTencentPayMoneyResult(string json){
		SystemConnectionStatus.triggerEvroTixTencentPayMoney(json);
	}
	public static void UserOnTencentPayMoneyRecharge(){
		Debug.Log("[GAME CENTER] EvroTix Charge Called From Server to Recharge!");
		CallAndroid("EvroTixChargeMoneyForkRecharge");
	}
	/// <summary>
	/// Loads the stored list and keeps only the current user's orders. Missing storage or no match
	/// gives an empty array rather than null.
	/// </summary>
	private static void renewOrderCheckList(){
		string key = PrefsSettingKey.OrderCheckList.ToString();
		if(PlayerPrefs.HasKey(key)){
			string val = PlayerPrefs.GetString(key);
			OrderCheckStatus[] list = JsonUtility.FromJson<OrderCheckStatusList>(val).list;
			string userId = SystemConnectionStatus.storeUserInfo.userName;
			List<OrderCheckStatus> list1 = new List<OrderCheckStatus>();
			if(list != null && list.Length > 0){
				foreach(OrderCheckStatus info in list){
					if(info.userId == userId){
						list1.Add(info);
					}
				}
			}
			if(list1.Count > 0){
				NowOrderCheckList = list1.ToArray();
			}else{
				NowOrderCheckList = new OrderCheckStatus[0];
			}
		}else{
			NowOrderCheckList = new OrderCheckStatus[0];
		}
	}
	/// <summary>
	/// Returns the first entry with that order id, or null.
	/// </summary>
	private static OrderCheckStatus isOrderInCheckList(string order){
		if (NowOrderCheckList.Length > 0) {
			foreach(OrderCheckStatus info in NowOrderCheckList ){
				if(info.order == order){
					return info;
				}
			}
			return null;
		}else{
			return null;
		}
	}
	/// <summary>
	/// Builds a new array without the given order; storage changes only when
	/// saveLocalOrderCheckList runs.
	/// </summary>
	private static void removeOrderFromCheckList(string order){
		List<OrderCheckStatus> list1 = new List<OrderCheckStatus>();
		foreach(OrderCheckStatus info in NowOrderCheckList ){
			if(info.order != order){
				list1.Add(info);
			}
		}
		if(list1.Count > 0){
			NowOrderCheckList = list1.ToArray();
		}else{
			NowOrderCheckList = new OrderCheckStatus[0];
		}
	}
	/// <summary>
	/// Wraps the array in OrderCheckStatusList so that JsonUtility can serialize it.
	/// </summary>
	private static void saveLocalOrderCheckList(){
		OrderCheckStatusList outList = new OrderCheckStatusList();
		outList.list = NowOrderCheckList;
		SavePrefsSettings(PrefsSettingKey.OrderCheckList, JsonUtility.ToJson(outList));
	}
	/// <summary>
	/// Copies the list into a new array with the order appended. No duplicate check happens here,
	/// so callers look the order up first.
	/// </summary>
	private static void addOrderToCheckList(OrderCheckStatus status){
		List<OrderCheckStatus> list1 = new List<OrderCheckStatus>();
		if(NowOrderCheckList.Length > 0){
			foreach(OrderCheckStatus info in NowOrderCheckList){
				list1.Add(info);
			}
		}
		list1.Add(status);
		NowOrderCheckList = list1.ToArray();
	}
	/// <summary>
	/// Removes a confirmed order from the pending list, saves the list and logs the payment; an
	/// unknown order changes nothing.
	/// </summary>
	public static void onCheckOrderSuccess(string order){
		renewOrderCheckList();
		OrderCheckStatus status = isOrderInCheckList(order);
		if(status != null){
			removeOrderFromCheckList(status.order);
			saveLocalOrderCheckList();
			ReportUserActionPay(status);
		}
	}
	/// <summary>
	/// Also serves as registration. An unknown order is added with retry count 0, a known one has
	/// its retry count raised, and one at 200 or more is removed. The list is saved in every case,
	/// and because the status is edited in place inside NowOrderCheckList, the new count is stored
	/// too.
	/// </summary>
	public static void onCheckOrderFail(string order, string iosOrder, int amount = 0, int payType = 0){
		renewOrderCheckList();
		OrderCheckStatus status = isOrderInCheckList(order);
		if(status != null){
			if(status.retryCount >= 200){
				removeOrderFromCheckList(status.order);
			}else{
				status.retryCount++;
			}
		}else{
			status = new OrderCheckStatus();
			status.order = order;
			status.iosOrder = iosOrder;
			status.retryCount = 0;
			status.userId = SystemConnectionStatus.storeUserInfo.userName;
			status.amount = amount;
			status.payType = payType;
			addOrderToCheckList(status);
		}
		saveLocalOrderCheckList();
	}
	/// <summary>
	/// For each pending order, either sends a confirm query or, when the backoff skips this round,
	/// counts the round through onCheckOrderFail. The loop runs over the array it started with,
	/// since onCheckOrderFail assigns new arrays to NowOrderCheckList rather than changing this
	/// one.
	/// </summary>
	public static void onRetryCheckOrder(){
		renewOrderCheckList();
		if (NowOrderCheckList.Length > 0) {
			foreach(OrderCheckStatus info in NowOrderCheckList){
				if(isNeedRetryCheckOrder(info.retryCount)){
					POST.MsgOut( NetMessageType.EvroTixBuy, info.order, info.iosOrder );
				}else{
					onCheckOrderFail(info.order, info.iosOrder);
				}
			}
		}
	}
	/// <summary>
	/// Backoff by retry count: every round below 10, every 2nd below 20, every 10th below 100, and
	/// every 20th after that. For example, 5 → yes, 13 → no, 14 → yes, 30 → yes, 35 → no, 120 →
	/// yes, 130 → no.
	/// </summary>
	public static bool isNeedRetryCheckOrder(int count){
		bool result = false;
		if (count < 10) {
			result = true;
		}else if(count < 20){
			if(count % 2 == 0){
				result = true;
			}
		}else if(count < 100){
			if(count % 10 == 0){
				result = true;
			}
		}else{
			if(count % 20 == 0){
				result = true;
			}
		}
		return result;
	}
    #endregion
    #region >> ==================== 活动相关
    public static void QueryPromoEvent(){
		POST.MsgOut (NetMessageType.PromoEventsInit);
	}
	public static void QueryPromoEventUpdate(){
		POST.MsgOut (NetMessageType.PromoEventUpdate);
	}
	public static void ResetPromoEvents(){
		IsGotPromoEvents = false;
		NowPromoEvents = null;
	}
	/// <summary>
	/// Replaces the events with those in a MiniJSON array of objects, then sorts them; a repeated
	/// eventId throws from Dictionary.Add.
	/// </summary>
	public static void InitPromoEvents(string json){
		IsGotPromoEvents = true;
		NowPromoEvents = new Dictionary<string, PromoEventStatus> ();
		ArrayList outList = (ArrayList)MiniJSON.jsonDecode (json);
		foreach(object info in outList){
			PromoEventStatus status = new PromoEventStatus((Hashtable)info);
			NowPromoEvents.Add(status.eventId,status);
		}
		sortPromoEvents ();
	}
	/// <summary>
	/// Unknown event ids are logged and ignored. InitPromoEvents must have run first, because the
	/// lookup reads NowPromoEvents.
	/// </summary>
	public static void UpdatePromoEvent(PromoEventStatusBrief brief){
		PromoEventStatus status = getPromoEvent (brief.eventId);
		if (status != null) {
			status.UpdateStatus (brief);
			sortPromoEvents ();
			WINDOW.OnRefresh (WindowType.EventsWindow);
		}
	}
	static PromoEventStatus getPromoEvent(string eventId){
		PromoEventStatus result = null;
		if (NowPromoEvents.ContainsKey (eventId)) {
			result = NowPromoEvents [eventId];
		} else {
			Debug.Log ("[GAMECENTER] Unknow Event id : " + eventId);
		}
		return result;
	}
	/// <summary>
	/// Rebuilds the dictionary by inserting its entries in descending sortWeight order.
	/// </summary>
	static void sortPromoEvents(){
		var sortedDict = from entry in NowPromoEvents orderby entry.Value.sortWeight descending select entry;
		NowPromoEvents = sortedDict.ToDictionary(pair => pair.Key, pair => pair.Value); 
	}
	/// <summary>
	/// Only counts when the lobby shows events and the event list has been received.
	/// </summary>
	static bool IsUserHasReadyEvent(){
		bool result = false;
		if (NowBranchSetting.lobbySetting.isShowingPromoEvents && IsGotPromoEvents) {
			Dictionary<string,PromoEventStatus>.ValueCollection all = NowPromoEvents.Values;
			foreach(PromoEventStatus singleStatus in all){
				if(singleStatus.isReady){
					result = true;
					break;
				}
			}
		}
		return result;
	}
	#endregion
    #region >> ==================== 系统事件处理
    /// <summary>
    /// Replays the held spawns, then starts a new empty list; a null list also ends up empty.
    /// </summary>
    public static void ReleaseStoreFish(){
		if (SceneFishStore != null && SceneFishStore.Count > 0) {
			foreach(Hashtable info in SceneFishStore){
				FM.CreateFish(info["fishId"] as string, info["pathId"] as string, info["idList"] as string[], info["signList"] as string[]);
			}
		}
		SceneFishStore = new List<Hashtable>();
	}
	/// <summary>
	/// Room types count from 1, so a type whose value is 3 reads RoomCountList[2]. Out-of-range
	/// values give 0 and a warning.
	/// </summary>
	public static int GetRoomPlayerCount(SceneDetailType type){
		int index = (int)type - 1;
		if(index >= 0 && index < RoomCountList.Length){
			return RoomCountList[index]; 
		}else{
			Debug.LogWarning("[Game Center] UI Ask For Unknow Room Index!");
			return 0;
		}
	}
	public static string GetUDID(){
		return SystemInfo.deviceUniqueIdentifier;
	}
	#endregion
	#region >> ==================== 重置方法
	/// <summary>
	/// Clears the registration flags so that the Regist methods start over for the next scene.
	/// </summary>
	public static void ResetRegistSetting(){
		BatteryAllRegisted = false;
		FishManagerRegisted = false;
		intoShipReady = false;
		gameSceneReady = false;
	}
	public static void ResetLoginStatus(){
		userLogined = false;
		userItemInited = false;
		IsGotPromoEvents = false;
	}
	#endregion
	#region >> ==================== 中心数据获取方法
	public static MailInfo[] GetUserMailList(MailType type = MailType.SystemMail){
		List<MailInfo> outList = new List<MailInfo>();
		if (NowUserMailList.Count > 0) {
			foreach(KeyValuePair<string,MailInfo> pair in NowUserMailList){
				MailInfo info = pair.Value;
				if(info.mailType == type){
					outList.Add(info);
				}
			}
		}
		return outList.ToArray();
	}
	/// <summary>
	/// With isValueable set, keeps only items whose database saleValue is above 0.
	/// </summary>
	public static IdWithCount[] GetNowUserItemList(bool isValueable = false){
		List<IdWithCount> outList = new List<IdWithCount>();
		if (NowUser.itemList.Length > 0) {
			foreach(IdWithCount item in NowUser.itemList){
				if(isValueable){
					if( GD.GetItemInfo( item.id ).saleValue > 0 ){
						outList.Add(item);
					}
				}else{
					outList.Add(item);
				}
			}
		}
		return outList.ToArray();
	}
	public static MailInfo[] GetUserMessagelList(){
		return GetUserMailList(MailType.FriendMail);
	}
	public static void GetPvpGrandInfo(){
		POST.MsgOut( NetMessageType.PvpGrandQuery );
	}
	/// <summary>
	/// Both overloads share the three cache fields. The first request for a skill loads it from GS,
	/// and an unknown id returns null.
	/// </summary>
	public static SkillSettingInfo GetSkillInfo(string skillId){
		SkillSettingInfo result = null;
		switch(skillId){
		case "TOOLSLOCK":
			if(SkillLockSetting == null){
				SkillLockSetting = GS.GetSkillInfo(skillId);
			}
			result = SkillLockSetting;
			break;
		case "TOOLSAUTO":
			if(SkillAutoSetting == null){
				SkillAutoSetting = GS.GetSkillInfo(skillId);
			}
			result = SkillAutoSetting;
			break;
		case "TOOLSRAGE":
			if(SkillRageSetting == null){
				SkillRageSetting = GS.GetSkillInfo(skillId);
			}
			result = SkillRageSetting;
			break;
		}
		return result;
	}
	public static SkillSettingInfo GetSkillInfo(SkillType type){
		SkillSettingInfo result = null;
		switch(type){
		case SkillType.Lock:
			if(SkillLockSetting == null){
				SkillLockSetting = GS.GetSkillInfo(type);
			}
			result = SkillLockSetting;
			break;
		case SkillType.Auto:
			if(SkillAutoSetting == null){
				SkillAutoSetting = GS.GetSkillInfo(type);
			}
			result = SkillAutoSetting;
			break;
		case SkillType.Rage:
			if(SkillRageSetting == null){
				SkillRageSetting = GS.GetSkillInfo(type);
			}
			result = SkillRageSetting;
			break;
		}
		return result;
	}
	/// <summary>
	/// Indices 0 to 3 fill slots A to D; any other index only gets its callbacks initialised.
	/// BatteryAllRegisted becomes true once all four slots are filled.
	/// </summary>
	public static void RegistBattery(int i, BatteryControl battery){
		switch (i) {
		case 0:
			BatteryA = battery;
			break;
		case 1:
			BatteryB = battery;
			break;
		case 2:
			BatteryC = battery;
			break;
		case 3:
			BatteryD = battery;
			break;
		default:
			break;
		}
		battery.OnInit(onUserChangeGunValue, onBatteryCheckLockFish);
		if (BatteryA != null && BatteryB != null && BatteryC != null && BatteryD != null) {
			BatteryAllRegisted = true;
		}
	}
	/// <summary>
	/// Registers the input callbacks, then resets the fire status: skill durations from settings,
	/// fire rate, all skills off, next shot a bullet, and the in-flight count at zero.
	/// </summary>
	public static void RegistFireControl(FireControl fireControl){
		FC = fireControl;
		fireControl.OnInit (onUserLockFish, onUserFire, onUserFireTorpedo, onUserRotate);
		if (NowFireStatus == null) {
			NowFireStatus = new FireStatus();
		}
		NowFireStatus.rageDuration = GetSkillInfo (SkillType.Rage).duration;
		NowFireStatus.autoDuration = GetSkillInfo (SkillType.Auto).duration;
		NowFireStatus.lockDuration = GetSkillInfo (SkillType.Lock).duration;
		NowFireStatus.fireRate = GS.BatteryFireRate;
		NowFireStatus.isAutoFire = false;
		NowFireStatus.isLockFish = false;
		NowFireStatus.isRageFire = false;
		NowFireStatus.nextShoot = FireAmmoType.Bullet;
		NowUserBulletFireCount = 0;
	}
	public static void RegistFishManager(FishManager fishManager){
		FM = fishManager;
		FishManagerRegisted = true;
		fishManager.OnInit (onUserLockFish);
	}
	/// <summary>
	/// 把背景控制类注册到当前场景
	/// </summary>
	/// <param name="BC">Background control.</param>
	public static bool RegistBackgroundControl(BackgroundControl BC)
	{
		// The lobby uses the database backgrounds. Game scenes use the scene's normal and
		// formation lists and the current formation flag. Always returns true.
		BG = BC;
		if (NowSceneType == SystemSceneType.Lobby) {
			BC.backgroundList = GD.lobbyBackgroundList;
			BC.isFormation = false;
		}
		if (NowSceneType == SystemSceneType.Game) {
			BC.backgroundList = NowSceneInfo.normalBackgroundList;
			BC.formationBackgroundList = NowSceneInfo.formationBackgroundList;
			BC.isFormation = SceneOnFormaiton;
		}
		return true;
	}
	public static void RegistUISkillManager(UISkillManager skillManager){
		SKILL = skillManager;
		skillManager.OnInit (onUserUseSkillTorpedo, onUserUseSkill, onUserCancelSkill);
	}
	public static void RegistUIWindow(WindowControl window){
		WINDOW = window;
		WINDOW.OnInit (onUserUpgradeBattery);
	}
	/// <summary>
	/// Seats 2 and 3 see the table rotated: A to D are reordered to C, D, A, B and SceneReverse is
	/// set. For example, host index 3 puts BatteryD at BatteryAll[1]. Host indices 0 and 1 keep the
	/// order.
	/// </summary>
	public static void SetupBatteryList(int hostIndex){
		if (hostIndex > 1) {
			BatteryAll = new BatteryControl[]{
				BatteryC, BatteryD, BatteryA, BatteryB,
			};
			BatteryIndexList = new int[]{
				2,3,0,1,
			};
			SceneReverse = true;
		} else {
			BatteryAll = new BatteryControl[]{
				BatteryA, BatteryB, BatteryC, BatteryD,
			};
			BatteryIndexList = new int[]{
				0,1,2,3,
			};
			SceneReverse = false;
		}
	}
	public static void InitShipUserList(){
		ShipUserList = new UserData[4];
	}
	/// <summary>
	/// Rebuilds the battery order for the local seat, then seats every occupied slot with its gun
	/// value clamped into the scene range.
	/// </summary>
	public static void SetupShipUser(){
		GameCenter.SetupBatteryList(ShipNowUserIndex);
		for (int i = 0; i < 4; i++) {
			if (ShipUserList[i] != null && ShipUserList[i].userId != null) {
				int gunValue = Mathf.Max(NowSceneInfo.minGunValue, ShipUserList[i].maxGunValue);
				ShipUserList[i].nowGunValue = Mathf.Min(gunValue, NowSceneInfo.maxGunValue);
				BatteryAll[i].OnUserJoin(ShipUserList[i], i);
			}
		}
	}
	/// <summary>
	/// 当玩家加入房间时，调用初始化
	/// </summary>
	/// <param name="roomIndex">玩家房间序号.</param>
	public static void ShipUserJoin(int roomIndex, UserData user, bool isRobot = false)
	{
		// A real user taking a robot's seat removes the robot first. The gun value is clamped to
		// the scene range: with a scene range of 20 to 500 and a user max of 1000,
		// max(20,1000)=1000, then min(1000,500)=500. For the local seat, the fire rate follows the
		// weapon. The battery is updated only once the game scene is ready; otherwise
		// SetupShipUser does it later.
		if (! isRobot) {
			onDeactiveRobot(roomIndex);
		}
		ShipUserList[roomIndex] = user;
		int gunValue = Mathf.Max(NowSceneInfo.minGunValue,user.maxGunValue);
		user.nowGunValue = Mathf.Min(gunValue,NowSceneInfo.maxGunValue);
		user.nowWeapon = GD.GetWeaponInfo();
		if (roomIndex == ShipNowUserIndex) {
			if (NowFireStatus == null) {
				NowFireStatus = new FireStatus();
			}
			NowFireStatus.fireRate = user.nowWeapon.fireRate;
		}
		if (gameSceneReady) {
			BatteryAll [roomIndex].OnUserJoin (user, roomIndex);
		}
	}
	/// <summary>
	///  当玩家离开房间时，调用，清除数据
	/// </summary>
	/// <param name="userId">玩家User Id.</param>
	public static void ShipUserLeft(string userId)
	{
		// Clears the seat, resets its battery and releases the fish that user had locked.
		int roomIndex =  getUserIndexFromUserId(userId);
		ShipUserList[roomIndex] = null;
		BatteryAll[roomIndex].OnUserLeft();
		FM.OnUserLeft(userId);
	}
	/// <summary>
	/// These overloads fill in the missing half from the current user, so the server always
	/// receives both name and avatar.
	/// </summary>
	public static void onUserUpdateUserInfo(string newName){
		onUserUpdateUserInfo(newName,NowUser.userAvatorId);
	}
	public static void onUserUpdateUserInfo(int avatarIndex){
		onUserUpdateUserInfo(NowUser.userNickname,avatarIndex);
	}
	public static void onUserUpdateUserInfo(string newName, int avatarIndex){
		POST.MsgOut ( NetMessageType.UserInfoUpdate, newName, avatarIndex );
	}
	public static void onUserRollDailyDial(){
		POST.MsgOut ( NetMessageType.DailyDialRoll );
	}
    #endregion
    #region >> ==================== 中心调用方法
    /// <summary>
    /// 当用户使用加减按钮，调用的方法会调用它
    /// </summary>
    /// <param name="isPlus"></param>
    public static void onUserChangeGunValue(bool isPlus)
	{
		// Cycles through the gun values allowed in this room, from the scene minimum up to the
		// lower of the user and scene maxima, wrapping at both ends. For example, with values
		// 10,20,50,100,200, scene min 20, user max 100 and scene max 500, the allowed values are
		// 20,50,100: plus from 100 wraps to 20, and minus from 20 wraps to 100.
		List<int> roomGunValueList = new List<int>();
		int minGunValue = NowSceneInfo.minGunValue;
		int maxGunValue = Mathf.Min(NowUser.maxGunValue,NowSceneInfo.maxGunValue);
		if (gunValueList == null) {
			gunValueList = GD.GetWeaponGunValueList();
		}
		for (int i = 0; i < gunValueList.Length; i++){
			if(gunValueList[i] >= minGunValue && gunValueList[i] < maxGunValue ){
				roomGunValueList.Add(gunValueList[i]);
			}else if(gunValueList[i] == maxGunValue){
				roomGunValueList.Add(gunValueList[i]);
				break;
			}
		}
		int[] roomGunValues = roomGunValueList.ToArray();
		int nowIndex = Base.GetArrayIndex(roomGunValues,NowUser.nowGunValue);
		int preValue = nowIndex > 0 ? roomGunValues[nowIndex - 1] : roomGunValues[roomGunValues.Length - 1];
		int nextValue = nowIndex < roomGunValues.Length - 1 ? roomGunValues[nowIndex + 1] : roomGunValues[0];
		int gunValue = isPlus ? nextValue : preValue;
		NowUser.nowGunValue = gunValue;
		UserOnSetGunValue(gunValue);
	}
    /// <summary>
    /// 炮值修改，服务器不需要任何通知
    /// </summary>
    /// <param name="newGunValue"></param>
    /// <returns></returns>
    private static bool onUserChangeGunValue(bool isPlus, out int newGunValue)
	{
		// Steps one place through the full weapon list without wrapping, with -1 marking either
		// end. It applies the value and returns true only when the value is within the user and
		// scene limits. Above the user max it opens the upgrade window, above the scene max it
		// offers moving to the next room, and below the scene minimum nothing happens.
		newGunValue = NowUser.nowGunValue;
		if (gunValueList == null) {
			gunValueList = GD.GetWeaponGunValueList();
		}
		int nowIndex = Base.GetArrayIndex(gunValueList,NowUser.nowGunValue);
		int preValue = nowIndex > 0 ? gunValueList[nowIndex - 1] : -1;
		int nextValue = nowIndex < gunValueList.Length - 1 ? gunValueList[nowIndex + 1] : -1;
		int gunValue = isPlus ? nextValue : preValue;
		//从炮台有效性开始触发方法：没有切换过炮台时，直接返回
		bool result = false;
		if (gunValue == -1){
			return result;
		}
		if (isPlus) {
			if (gunValue > NowUser.maxGunValue) {
				if (gunValue <= NowSceneInfo.maxGunValue) {
					WINDOW.OnOpenWindow (WindowType.UpgradeWindow);
				} else {
					WINDOW.OnOpenWindow (WindowType.UpgradeWindow);
				}
			}else if(gunValue > NowSceneInfo.maxGunValue){
				ALERT.CreatAlertBox(DD.GetText("S_GunVauleOverSceneLimit"),onUserGoNextRoomConfirm, DD.GetText("T_NormalAlert"));
			}else{
				result = true;
				newGunValue = gunValue;
				NowUser.nowGunValue = gunValue;
			}
		}else{
			if(gunValue < NowSceneInfo.minGunValue){
				//解决游戏开始时用户按了减少按钮的问题
				//如果小于当前房间的最小值，直接按死
			}else{
				result = true;
				newGunValue = gunValue;
				NowUser.nowGunValue = gunValue;
			}
		}
		return result;
	}
	/// <summary>
	/// 用户发射子弹调用的方法
	/// </summary>
	public static void onUserFire(){
		onUserFire(Input.mousePosition);
	}
	/// <summary>
	/// Converts the position to UI units and, for seats 2 and 3, mirrors it against GS.ScreenWidth
	/// and GS.ScreenHeight; for example, width 1280 and x 300 sends 980. Numbers use the invariant
	/// culture so the decimal separator is a dot. The shot is sent and shown locally at once under
	/// the same bullet id.
	/// </summary>
	private static void onUserFire(Vector3 pos){
		string fireTo;
		Vector3 posInUI = Vector3.zero;
		posInUI.x = pos.x / screenScaleX;
		posInUI.y = pos.y / screenScaleY;
		if (ShipNowUserIndex > 1) {
			fireTo = (GS.ScreenWidth - posInUI.x).ToString(System.Globalization.CultureInfo.InvariantCulture) + ","+(GS.ScreenHeight - posInUI.y).ToString(System.Globalization.CultureInfo.InvariantCulture);
		} else {
			fireTo = posInUI.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ","+posInUI.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		string bulletId = GetBulletId();
		POST.MsgOut ( NetMessageType.Shoot, NowUser.nowGunValue, fireTo, bulletId );
		UserOnFire(NowUser.userId, pos, NowUser.nowGunValue, bulletId);
		NowUserBulletFireCount++;
		// Bribery progress counts shots only while the prize is cooling down, capped at the
		// target.
		if (NowBriberyPrizeState == OnlinePrizeStatus.Cooldown) {
			NowBriberyNowProgress++;
			if(NowBriberyNowProgress > NowBriberyTarget){
				NowBriberyNowProgress = NowBriberyTarget;
			}
		}
	}
	/// <summary>
	/// A null id is sent, and stored as the lock target, as the text NULL.
	/// </summary>
	private static void onUserLockFish(string fishId){
		fishId = fishId != null ? fishId : "NULL";
		POST.MsgOut ( NetMessageType.LockFish, fishId);
		UserOnLockFish (NowUser.userId, fishId);
		NowFireStatus.lockFishId = fishId;
	}
	/// <summary>
	/// Each torpedo gets a GUID id, and the screen point is converted as in onUserFire. Afterwards
	/// the next shot returns to bullets and the torpedo button is enabled again.
	/// </summary>
	private static void onUserFireTorpedo(Vector3 pos){
		string torpedoId = Guid.NewGuid().ToString();
		string fireTo;
		Vector3 posInUI = Vector3.zero;
		posInUI.x = pos.x / screenScaleX;
		posInUI.y = pos.y / screenScaleY;
		if (ShipNowUserIndex > 1) {
			fireTo = (GS.ScreenWidth - posInUI.x).ToString(System.Globalization.CultureInfo.InvariantCulture) + ","+(GS.ScreenHeight - posInUI.y).ToString(System.Globalization.CultureInfo.InvariantCulture);
		} else {
			fireTo = posInUI.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ","+posInUI.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		POST.MsgOut ( NetMessageType.ShootTorpedo, torpedoId, NowFireStatus.torpedoType, fireTo );
		UserOnFireTorpedo(NowUser.userId, pos, NowFireStatus.torpedoType, torpedoId);
		NowFireStatus.nextShoot = FireAmmoType.Bullet;
		SKILL.SetTorpedo (SkillStatus.Enabled);
	}
	public static void onUserRotate(Vector3 pos){
		BatteryAll[ShipNowUserIndex].OnRotate(pos);
	}
	/// <summary>
	/// Acts as a toggle: pressing again while a torpedo is armed disarms it, and arming needs at
	/// least one torpedo of that type. Returns false only when none are owned.
	/// </summary>
	private static bool onUserUseSkillTorpedo(TorpedoType type){
		if (NowFireStatus.nextShoot == FireAmmoType.Torpedo) {
			NowFireStatus.nextShoot = FireAmmoType.Bullet;
			return true;
		} else {
			if(NowUser.GetOneTorpedoCount(type) > 0){
				NowFireStatus.nextShoot = FireAmmoType.Torpedo;
				NowFireStatus.torpedoType = type;
				return true;
			}else{
				return false;
			}
		}
	}
	public static void onUserUseSkillLock(bool triggerOn){
		if (triggerOn) {
			onUserUseSkill(SkillType.Lock);
		} else {
			onUserCancelSkill(SkillType.Lock);
		}
	}
	/// <summary>
	/// Server-backed skills are sent once per throttle window (SKILLLOCK, SKILLAUTO, SKILLRAGE) and
	/// take effect when the server answers; local-only skills apply at once. A skill with no
	/// settings counts as server-backed.
	/// </summary>
	private static void onUserUseSkill(SkillType type){
		int skillType = 1;
		string messageProtect = "SKILLLOCK";
		SkillSettingInfo info = GetSkillInfo (type);
		bool needServer = info != null ? info.needSendToServer : true;
		switch(type){
		case SkillType.Lock:
			skillType = 1;
			messageProtect = "SKILLLOCK";
			break;
		case SkillType.Auto:
			skillType = 2;
			messageProtect = "SKILLAUTO";
			break;
		case SkillType.Rage:
			skillType = 3;
			messageProtect = "SKILLRAGE";
			break;
		default:
			skillType = 1;
			break;
		}
		if (needServer) {
			if (isOutMessageProtectTime (messageProtect)) {
				POST.MsgOut (NetMessageType.SkillUse, skillType);
			}
		} else {
			UserOnUseSkill(type, true);
		}
	}
	private static void onUserCancelSkill(SkillType type){
		UserOnUseSkill(type, false);
	}
	/// <summary>
	/// If the next upgrade exceeds the room limit during a game, the user confirms first and the
	/// request then goes out without throttling. Otherwise the request is throttled by the
	/// BATTERYUPGRADE key.
	/// </summary>
	public static void onUserUpgradeBattery(){
		int gunValue = GD.GetNextWeaponUpgradeGunValue(NowUser.maxGunValue);
		if (IsState (SystemStatus.Game) && gunValue > NowSceneInfo.maxGunValue) {
			ALERT.CreatAlertBox (DD.GetText("S_GunVauleOverSceneLimit"), onUserUpgradeBatteryConfirm, DD.GetText("T_NormalAlert"));
		} else {
			if(isOutMessageProtectTime("BATTERYUPGRADE")){
				onUserUpgradeBatteryConfirm();
			}
		}
	}
	private static void onUserUpgradeBatteryConfirm(){
		POST.MsgOut (NetMessageType.BatteryUpgrade, GD.GetNextWeaponUpgradeGunValue(NowUser.maxGunValue));
	}
	/// <summary>
	/// Newbie leads to Middle and Middle leads to Pro; any other type targets PVEMiddle, the
	/// initial value. GotoGameScene does nothing when the user's max gun value is below the target
	/// room's minimum.
	/// </summary>
	private static void onUserGoNextRoomConfirm(){
		if(IsState(SystemStatus.Game)){
			SceneDetailType nextType = SceneDetailType.PVEMiddle;
			switch(NowSceneInfo.type){
			case SceneDetailType.PVENewbie:
				nextType = SceneDetailType.PVEMiddle;
				break;
			case SceneDetailType.PVEMiddle:
				nextType = SceneDetailType.PVEPro;
				break;
			default:
				break;
			}
			GotoGameScene(nextType );
		}
	}
	public static void onUserOpenLottery(int index){
		POST.MsgOut ( NetMessageType.Lottery, index );
	}
	public static void onUserMarketExchange(MartItemInfo item, string name, string phone, string qq, string idCard){
		POST.MsgOut( NetMessageType.MarketExchange, name, phone, qq, idCard, item.index);
	}
	/// <summary>
	/// Marks the bag task once the bag is opened while torpedoes are owned, tells the server, and
	/// refreshes the badges.
	/// </summary>
	public static void onUserNotifyAction(UserTaskAction action){
		switch (action) {
		case UserTaskAction.OpenBag:
			if(NowUser.taskSign[1] == 0 && NowUser.HasTorpedo()){
				NowUser.taskSign[1] = 1;
				POST.MsgOut( NetMessageType.TaskSign, 2 );
				CheckUserNotifySign();
			}
			break;
		}
	}
	public static void onUserChat(string content){
		POST.MsgOut ( NetMessageType.Chat, content );
	}
	public static void onUserGetOnlinePrize(){
		POST.MsgOut (NetMessageType.GetOnlinePrize, NowOnlinePrizeId);
	}
	public static void onUserGetBriberyPrize(){
		POST.MsgOut (NetMessageType.GetBriberyPrize);
	}
	/// <summary>
	/// Within GS.MessageProtectTimeInSecond of the last fetch, the cached board is shown again
	/// without renewing its time; otherwise the server is asked. The give, request and friend list
	/// fetchers below follow the same rule.
	/// </summary>
	public static void onUserGetTopDayList(TopBoardDayType type){
		TopBoardLocalStorage storage = getTopBoardByType (type);
		if (storage.isAtLeastGotOnce) {
			if (DateTime.Now.Subtract (storage.whenUserGotData).TotalSeconds > GS.MessageProtectTimeInSecond) {
				POST.MsgOut (NetMessageType.TopBoardDay, storage.index);
			} else {
				UserOnGetTopDayList(type, storage.allData,storage.selfData,false);
			}
		} else {
			POST.MsgOut (NetMessageType.TopBoardDay, storage.index);
		}
	}
	public static void onUserCancelSignUpPvp(){
		POST.MsgOut (NetMessageType.SignUpCancel, NowPvpInfo.index );
	}
	public static void onUserReadMail(string mailId){
		POST.MsgOut (NetMessageType.MailRead,mailId);
	}
	public static void onUserGetMailItem(string mailId){
		POST.MsgOut (NetMessageType.MailGet,mailId);
	}
	public static void onUserDeleteMail(string mailId){
		POST.MsgOut (NetMessageType.MailDelete,mailId);
	}
	public static void onUserSendMail(string recPuid, string content){
		POST.MsgOut (NetMessageType.MailSend,recPuid, NowUser.userNickname + DD.GetText("S_MessageIn"), content);
	}
	/// <summary>
	/// Parks the item and count for the confirm callback.
	/// </summary>
	public static void onUserSaleItem(string itemId, int itemCount = 1){
		NowDealItemWithCount.id = itemId;
		NowDealItemWithCount.count = itemCount;
		ALERT.CreatAlertBox(DD.GetText("S_SaleComfirm"),onUserSaleItemConfirm, DD.GetText("T_NormalAlert"));

	}
	private static void onUserSaleItemConfirm(){
		POST.MsgOut( NetMessageType.ItemSale, NowDealItemWithCount.id, NowDealItemWithCount.count);
	}
	/// <summary>
	/// The gift fee is saleValue × count ÷ 1000 using integer division; for example, 2500 and 3
	/// give 7 coins. With too few coins, a warning is shown and nothing is sent.
	/// </summary>
	public static void onUserGiveItem(string itemId, string puid, int itemCount = 1){
		NowDealItemWithCount.id = itemId;
		NowDealItemWithCount.count = itemCount;
		ItemInfo info = GD.GetItemInfo(itemId);
		int coinCost = info.saleValue * itemCount / 1000;
		if (NowUser.coin >= coinCost) {
			NowDealPuid = puid;
			ALERT.CreatAlertBox (DD.GetText ("R_GiftComfirm", coinCost.ToString()), onUserGiveItemConfirm, DD.GetText("T_NormalAlert"));
		} else {
			ALERT.CreatWarningBox(DD.GetText("R_GiftLessCoin", coinCost.ToString()),null,DD.GetText("T_Warning"));
		}
	}
	public static void onUserGiveItemConfirm(){
		POST.MsgOut(NetMessageType.ItemGive, NowDealItemWithCount.id, NowDealPuid, NowDealItemWithCount.count);
	}
	public static void onUserGetGiveRecorder(){
		if (UserGotGiveListAtLeastOnce) {
			if (DateTime.Now.Subtract (WhenUserGotGiveList).TotalSeconds > GS.MessageProtectTimeInSecond) {
				POST.MsgOut (NetMessageType.UserGiveList);
			} else {
				UserOnGetGiveRecorder(UserGiveListStorage,false);
			}
		}else{
			POST.MsgOut (NetMessageType.UserGiveList);
		}
	}
	/// <summary>
	/// A new request bypasses the cache and always fetches.
	/// </summary>
	public static void onUserGetRequestList(bool hasNewRequest = false){
		if (hasNewRequest) {
			POST.MsgOut (NetMessageType.UserRequestList, 1, 99);
		} else {
			if (UserGotRequestListOnce) {
				if (DateTime.Now.Subtract (WhenUserGotRequestList).TotalSeconds > GS.MessageProtectTimeInSecond) {
					POST.MsgOut (NetMessageType.UserRequestList, 1, 99);
				} else {
					UserOnGetRequestList(UserRequestListStorage,false);
				}
			} else {
				POST.MsgOut (NetMessageType.UserRequestList, 1, 99);
			}
		}
	}
	public static void onUserGetFriendList(bool hasNewFriend = false){
		if (hasNewFriend) {
			POST.MsgOut (NetMessageType.UserFriendsList, 1, 110);
		} else {
			if (UserGotFriendsListOnce) {
				if (DateTime.Now.Subtract (WhenUserGotFriendsList).TotalSeconds > GS.MessageProtectTimeInSecond) {
					POST.MsgOut (NetMessageType.UserFriendsList, 1, 110);
				} else {
					UserOnGetFriendsList(UserFriendsListStorage,false);
				}
			} else {
				POST.MsgOut (NetMessageType.UserFriendsList, 1, 110);
			}
		}
	}
	public static void onUserAddFriend(string puid){
		POST.MsgOut (NetMessageType.UserAddFriend, puid);
	}
	/// <summary>
	/// Parks the id for the confirm callback.
	/// </summary>
	public static void onUserRemoveFriend(string friendId){
		removeFriendId = friendId;
		ALERT.CreatAlertBox (DD.GetText("S_RemoveFrindComfirm"), onUserRemoveFriendConfirm, DD.GetText("T_NormalAlert"));
	}
	private static void onUserRemoveFriendConfirm(){
		POST.MsgOut( NetMessageType.UserRemoveFriend, removeFriendId );
	}
	public static void onUserDealRequest(string requestId, bool isConfirm){
		POST.MsgOut( NetMessageType.UserRequestDeal, requestId, isConfirm ? 1 : 0 );
	}
	public static void onUserUseWorldSpeaker(string content){
		POST.MsgOut( NetMessageType.WorldSpeaker, content );
	}
	public static void onUserOpenPackage(string code){
		POST.MsgOut( NetMessageType.OpenPackage, code );
	}
	/// <summary>
	/// Refused with the cooldown error until BankCoolDownETA has passed.
	/// </summary>
	public static void onUserJoinBank(){
		if (IsBankFinishCoolDown ()) {
			POST.MsgOut (NetMessageType.BankJoin);
			GotoBank ();
		} else {
			UserOnErrorRespones(NetMessageType.BankJoin, ErrorDefine.BANK_ON_COOLDOWN, true);
		}
	}
	public static void onUserLeaveBank(){
		POST.MsgOut (NetMessageType.BankLeave);
	}
	public static void onUserForceChangeBankPassword(string password){
		POST.MsgOut (NetMessageType.BankQuickModifyPass, password);
	}
	public static void onUserBankDeposit(int coin){
		POST.MsgOut (NetMessageType.BankDeposit, coin);
	}
	public static void onUserBankDraw(int coin, string password){
		POST.MsgOut (NetMessageType.BankDraw, coin, password);
	}
	/// <summary>
	/// Buying a battery that is already owned, or switching to one that is not, sends nothing.
	/// </summary>
	public static void onUserBuyBattery(int batteryIndex){
		if (! NowUser.IsHaveBattery (batteryIndex)) {
			POST.MsgOut (NetMessageType.BatteryBuy, batteryIndex);
		}
	}
	public static void onUserChangeBattery(int batteryIndex){
		if (NowUser.IsHaveBattery (batteryIndex)) {
			POST.MsgOut (NetMessageType.BatteryExchange, batteryIndex);
		}
	}
	/// <summary>
	/// Local shots reduce the in-flight count even when no fish was hit, but only hits with a fish
	/// are reported. Other players' bullets are handled locally only when they carry the robot
	/// prefix, since robots exist only on this client.
	/// </summary>
	public static void onUserBulletHit(string fishId, string bulletId, bool isSelfMainUser){
		if (isSelfMainUser) {
			RemoveBulletFromBulletList();
			if(fishId != null){
				POST.MsgOut (NetMessageType.BulletHit, fishId, bulletId);
			}
		} else if (isBulletFromRobot (bulletId)) {
			onRobotBulletHit(bulletId, fishId);
		}
	}
	/// <summary>
	/// Website and internal actions are reported to the server after acting, draw events only send
	/// the draw request, and notices do nothing.
	/// </summary>
	public static void onUserDealPromoEvent(string eventId){
		PromoEventStatus status = getPromoEvent (eventId);
		if (status != null) {
			switch(status.eventType){
			case PromoEventType.PublicNotice:
				break;
			case PromoEventType.VisiteWebsite:
				Application.OpenURL(status.webUrl);
				POST.MsgOut(NetMessageType.PromoEventAction, eventId);
				break;
			case PromoEventType.InternalAction:
				onUserInternalAction(status.actionType);
				POST.MsgOut(NetMessageType.PromoEventAction, eventId);
				UILOBBY.CloseEvents();
				break;
			case PromoEventType.DrawReward:
				POST.MsgOut(NetMessageType.PromoEventDraw, eventId);
				break;
			}
		}
	}
	/// <summary>
	/// Works only in the lobby, where WINDOW is cast to LobbyWindowControl. Room shortcuts check
	/// the user's max gun value against room minimums: the newbie room is offered only while the
	/// user is below the middle room's minimum, and OpenPVETop picks the highest room the user
	/// qualifies for.
	/// </summary>
	public static void onUserInternalAction(InternalActionType type){
		if (IsState (SystemStatus.Lobby)) {
			LobbyWindowControl lobbyWindow = (LobbyWindowControl)WINDOW;
			switch(type){
			case InternalActionType.NoAction:
				break;
			case InternalActionType.OpenMarketCoin:
				lobbyWindow.OpenShopCoin();
				break;
			case InternalActionType.OpenMarketDiamond:
				lobbyWindow.OpenShopDiamond();
				break;
			case InternalActionType.OpenUserBag:
				lobbyWindow.openWindowBag();
				break;
			case InternalActionType.OpenPVENewbee:
				if(NowUser.maxGunValue < GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue){
					gotoScene(SystemSceneType.Game, SceneDetailType.PVENewbie);
				}else{
					ALERT.CreatWarningBox(DD.GetText("S_ActionPVENewbeeFail"), null, DD.GetText("T_NormalAlert"));
				}
				break;
			case InternalActionType.OpenPVEMiddle:
				if(NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue){
					gotoScene(SystemSceneType.Game, SceneDetailType.PVEMiddle);
				}else{
					ALERT.CreatWarningBox(DD.GetText("S_ActionPVEMiddleFail"), null, DD.GetText("T_NormalAlert"));
				}
				break;
			case InternalActionType.OpenPVEPro:
				if(NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue){
					gotoScene(SystemSceneType.Game, SceneDetailType.PVEPro);
				}else{
					ALERT.CreatWarningBox(DD.GetText("S_ActionPVEProFail"), null, DD.GetText("T_NormalAlert"));
				}
				break;
			case InternalActionType.OpenPVPFast:
				if(NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue){
					lobbyWindow.openPVPFast();
				}else{
					ALERT.CreatWarningBox(DD.GetText("S_ActionPVEPVP"), null, DD.GetText("T_NormalAlert"));
				}
				break;
			case InternalActionType.OpenPVPMaster:
				if(NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue){
					lobbyWindow.openPVPGrand();
				}else{
					ALERT.CreatWarningBox(DD.GetText("S_ActionPVEPVP"), null, DD.GetText("T_NormalAlert"));
				}
				break;
			case InternalActionType.OpenBatteryUpgrade:
				lobbyWindow.openWindowUpgrade();
				break;
			case InternalActionType.OpenSetting:
				lobbyWindow.openWindowSetting();
				break;
			case InternalActionType.OpenMail:
				lobbyWindow.openWindowMail();
				break;
			case InternalActionType.OpenTopboard:
				lobbyWindow.openWindowRank();
				break;
			case InternalActionType.OpenPVETop:
				if(NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue){
					gotoScene(SystemSceneType.Game, SceneDetailType.PVEPro);
				}else if(NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue){
					gotoScene(SystemSceneType.Game, SceneDetailType.PVEMiddle);
				}else{
					gotoScene(SystemSceneType.Game, SceneDetailType.PVENewbie);
				}
				break;
			case InternalActionType.OpenPromoEvents:
				lobbyWindow.openWindowEvent(false);
				break;
			case InternalActionType.OpenPromoEventsNotice:
				lobbyWindow.openWindowEvent(true);
				break;
			}
		}
	}
	#endregion
	#region >> ==================== 中心响应方法
	/// <summary>
	/// Records the show time so that the prompt does not appear again the same day.
	/// </summary>
	public static void UserOnOpenFirstChargeAfterLogin(){
		UILOBBY.ShowFirstPayView();
		SaveLastShowFirstChargeTime();
	}
	public static void UserOnOpenFirstCharge(){
		UILOBBY.ShowFirstPayView();
	}
	public static void UserOnOpenDailyDial(){
		Debug.Log("[GAMECENTER] : Open Daily Dial Panel ");
		UILOBBY.UserOnOpenDailyDial();
	}
	/// <summary>
	/// Requests the item list so that the prize appears in the bag.
	/// </summary>
	public static void UserOnDailyDialResult(string id){
		Debug.Log("[GAMECENTER] : Roll Daily Dial Result " + id);
		POST.MsgOut(NetMessageType.ItemList);
		UILOBBY.UserOnDailyDialResult(id);
	}
	public static void UserOnUpdateUserInfo(string newName, int avatarIndex){
		NowUser.userNickname = newName;
		NowUser.userAvatorId = avatarIndex;
		if(UILOBBY != null){
			UILOBBY.SetUserInfo(NowUser);
		}
		WINDOW.UpdateUserInfo();
	}
	/// <summary>
	/// In game, once the scene is ready, updates the seat and battery of whoever changed. In the
	/// lobby, updates only the local user and its panel. In other states, only the local user's
	/// number changes.
	/// </summary>
	public static void UserOnCoinChange(string userId, int coin){
		if(IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame)){
			int roomIndex = getUserIndexFromUserId(userId);
			if(roomIndex >= 0 && gameSceneReady){
				ShipUserList[roomIndex].coin = coin;
				BatteryAll[roomIndex].OnCoinChange(coin);
			}
		}else if(IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby)){
			if(IsUserMainUser(userId)){
				NowUser.coin = coin;
				UILOBBY.SetUserInfo(NowUser);
			}
		}else if(IsUserMainUser(userId)){
			NowUser.coin = coin;
		}
	}
	/// <summary>
	/// Same routing as coin changes, then rechecks the upgrade badge because it depends on
	/// diamonds.
	/// </summary>
	public static void UserOnDiamondChange(string userId, int diamond){
		if(IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame)){
			int roomIndex = getUserIndexFromUserId(userId);
			if(roomIndex >= 0 && gameSceneReady){
				ShipUserList[roomIndex].diamond = diamond;
				BatteryAll[roomIndex].OnDiamondChange(diamond);
			}
		}else if(IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby)){
			if(IsUserMainUser(userId)){
				NowUser.diamond = diamond;
				UILOBBY.SetUserInfo(NowUser);
			}
		}else if(IsUserMainUser(userId)){
			NowUser.diamond = diamond;
		}
		CheckUserNotifySignBatteryUpgrade();
	}
	/// <summary>
	/// Any VIP change marks the first charge as done and sets taskSign[0]. In the lobby it also
	/// hides the first-charge offer when it was still pending.
	/// </summary>
	public static void UserOnVipChange(int charge, int vipLevel){
		NowUser.vipLevel = vipLevel;
		NowUser.totalCharge = charge;
		if(! NowUser.finishFirstCharge && IsState(SystemStatus.Lobby)){
			UILOBBY.HideFirstCharge();
		}
		NowUser.taskSign[0] = 1;
		NowUser.finishFirstCharge = true;
		if(IsState(SystemStatus.Game)){
			int roomIndex = getUserIndexFromUserId(NowUser.userId);
			BatteryAll[roomIndex].OnVipChange(vipLevel);
		}else if(IsState(SystemStatus.Lobby)){
			UILOBBY.SetUserInfo(NowUser);
		}
		WINDOW.OnRefresh(WindowType.ShopWindow);
	}
	/// <summary>
	/// Ignores values outside 1 to the user maximum or outside the scene range.
	/// </summary>
	public static void UserOnSetGunValue(int gunValue){
		if(gunValue <= NowUser.maxGunValue && gunValue > 0 && gunValue <= NowSceneInfo.maxGunValue && gunValue >= NowSceneInfo.minGunValue){
			BatteryAll[ShipNowUserIndex].OnSetGunValue(gunValue);
		}
	}
	/// <summary>
	/// In the lobby, reaching exactly a room's minimum triggers a relayout of the room buttons. In
	/// game, exceeding the room limit offers the next room; otherwise the new value is applied at
	/// once.
	/// </summary>
	public static void UserOnBatteryUpgrade(int gunValue){
		NowUser.maxGunValue = gunValue;
		WINDOW.OnRefresh(WindowType.UpgradeWindow);
		if(IsState(SystemStatus.Lobby)){
			if(gunValue == GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue || gunValue == GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue){
				UILOBBY.CheckLayout();
			}
		}else if(IsState(SystemStatus.Game)){
			if(gunValue > NowSceneInfo.maxGunValue){
				onUserGoNextRoomConfirm();
			}else{
				NowUser.nowGunValue = gunValue;
				UserOnSetGunValue(gunValue);
			}
		}
	}
	public static void UserOnLockFish(string userId, string fishId){
		int roomIndex = getUserIndexFromUserId(userId);
		if(roomIndex >= 0){
			FM.LockFish(userId, fishId);
		}
	}
	/// <summary>
	/// Drops the event when the user has no seat or the fish manager is not registered; the seat's
	/// gun value follows the shot's.
	/// </summary>
	public static void UserOnFire(string userId, Vector3 pos, int gunValue, string bulletId){
		int roomIndex = getUserIndexFromUserId(userId);
		if(roomIndex >= 0 && FishManagerRegisted){
			FishControl lockFish = FM.GetUserLockFish(userId, false);
			ShipUserList[roomIndex].nowGunValue = gunValue;
			BatteryAll[roomIndex].OnFire(pos, gunValue, bulletId, lockFish);
		}
	}
	public static void UserOnFireTorpedo(string userId, Vector3 pos, TorpedoType type, string torpedoSign){
		int roomIndex = getUserIndexFromUserId(userId);
		if(roomIndex >= 0){
			BatteryAll[roomIndex].OnFireTorpedo(pos, type, torpedoSign);
		}
	}
	/// <summary>
	/// Turning lock on picks a target and, unless the skill is a switch, starts lock fire; a
	/// server-backed skill also uses one TOOLSLOCK and refreshes the bar. Turning it off clears the
	/// lock through onUserLockFish. The button shows selected for switches, cooling down otherwise,
	/// and enabled when off. Always returns true.
	/// </summary>
	public static bool UserOnUseSkillLock(bool skillLock){
		NowUser.lockFish = skillLock;
		NowFireStatus.isLockFish = skillLock;
		SkillSettingInfo info = GetSkillInfo(SkillType.Lock);
		if(skillLock){
			FM.GetNextLockFish();
			if(! info.useAsSwitch){
				FC.StartLockFire();
			}
			if(info.needSendToServer && NowUser.UseItem("TOOLSLOCK", 1)){
				SKILL.OnSkillUpdate();
			}
		}else{
			onUserLockFish(null);
		}
		SKILL.SetLock(skillLock ? (GetSkillInfo(SkillType.Lock).useAsSwitch ? SkillStatus.OnSelected : SkillStatus.OnCooldown) : SkillStatus.Enabled, true);
		return true;
	}
	/// <summary>
	/// Same pattern as lock, using TOOLSAUTO and auto fire; turning it off only clears the flag and
	/// the button.
	/// </summary>
	public static void UserOnUseSkillAuto(bool skillAuto){
		NowFireStatus.isAutoFire = skillAuto;
		SKILL.SetAuto(skillAuto ? (GetSkillInfo(SkillType.Auto).useAsSwitch ? SkillStatus.OnSelected : SkillStatus.OnCooldown) : SkillStatus.Enabled, true);
		if(skillAuto){
			SkillSettingInfo info = GetSkillInfo(SkillType.Auto);
			if(info.needSendToServer && NowUser.UseItem("TOOLSAUTO", 1)){
				SKILL.OnSkillUpdate();
			}
			if(! info.useAsSwitch){
				FC.StartAutoFire();
			}
		}
	}
	public static void UserOnUseSkill(SkillType type, bool isStart){
		switch(type){
		case SkillType.Lock:
			UserOnUseSkillLock(isStart);
			break;
		case SkillType.Auto:
			UserOnUseSkillAuto(isStart);
			break;
		case SkillType.Rage:
			UserOnRage(NowUser.userId, isStart);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Ignores a repeat of the current state. For the local seat it also sets rage fire, which
	/// doubles the shot cost in IsUserBulletEnough, and uses one TOOLSRAGE when rage is
	/// server-backed.
	/// </summary>
	public static void UserOnRage(string userId, bool onRage){
		int roomIndex = getUserIndexFromUserId(userId);
		if(roomIndex >= 0 && onRage != ShipUserList[roomIndex].rage){
			BatteryAll[roomIndex].OnRageState(onRage);
			ShipUserList[roomIndex].rage = onRage;
			if(roomIndex == ShipNowUserIndex){
				NowFireStatus.isRageFire = onRage;
				SKILL.SetRage(onRage ? (GetSkillInfo(SkillType.Rage).useAsSwitch ? SkillStatus.OnSelected : SkillStatus.OnCooldown) : SkillStatus.Enabled, true);
				if(onRage){
					SkillSettingInfo info = GetSkillInfo(SkillType.Rage);
					if(info.needSendToServer && NowUser.UseItem("TOOLSRAGE", 1)){
						SKILL.OnSkillUpdate();
					}
					if(! info.useAsSwitch){
						FC.StartRageFire();
					}
				}
			}
		}
	}
	/// <summary>
	/// Items go to the local user only when that user made the kill. A large fish also shows a
	/// bingo carrying the first torpedo among the items, or null when there is none. The mapped
	/// battery index is what FM.KillFish receives.
	/// </summary>
	public static void UserOnFishDead(string userId, string fishId, int coin, int diamond, IdWithCount[] items){
		int roomIndex = getUserIndexFromUserId(userId);
		if(roomIndex < 0){
			return;
		}
		int batteryIndex = BatteryIndexList[roomIndex];
		if(IsUserMainUser(userId) && items.Length > 0){
			foreach(IdWithCount item in items){
				NowUser.GetItem(item.id, item.count);
			}
			SKILL.OnSkillUpdate();
		}
		FishControl fish = FM.GetFish(fishId);
		if(fish != null && fish.fishInfo.size == FishSizeType.Large){
			string torpedoId = null;
			string[] torpedoList = new string[]{"TORPEDO_1","TORPEDO_2","TORPEDO_3","TORPEDO_4","TORPEDO_5","TORPEDO_6"};
			if(items.Length > 0){
				foreach(IdWithCount item in items){
					if(Base.GetArrayIndex(torpedoList, item.id) >= 0){
						torpedoId = item.id;
						break;
					}
				}
			}
			BatteryAll[roomIndex].ShowBingo(coin, torpedoId);
		}
		FM.KillFish(ANI, batteryIndex, fishId, coin, diamond, items);
	}
	/// <summary>
	/// The local seat shows the award animation, and other seats show it on their battery.
	/// </summary>
	public static void UserOnTorpedoFishDead(string userId, string[] fishIdList, int coin){
		int roomIndex = getUserIndexFromUserId(userId);
		if(roomIndex < 0){
			return;
		}
		int batteryIndex = BatteryIndexList[roomIndex];
		if(fishIdList.Length > 0){
			FM.KillTorpedoFishes(ANI, batteryIndex, fishIdList);
		}
		if(roomIndex == ShipNowUserIndex){
			ANI.ShowAward(coin);
		}else{
			BatteryAll[roomIndex].ShowTorpedoBingo(coin);
		}
	}
	public static void UserOnUpdateLotteryButton(){
		UIGAME.UpdateLotteryButton(IsUserEnoughForLottery(), NowUser.LotteryFishHitCount, NowUser.LotteryFishHitLimit);
	}
	/// <summary>
	/// An item of NULL means the prize is diamonds when above zero and coins otherwise; for
	/// example, item NULL, diamond 0 and coin 500 give COIN ×500.
	/// </summary>
	public static void UserOnOpenedLottery(int coin, int diamond, string item){
		string itemId = item;
		int itemCount = 1;
		if(item != "NULL"){
			itemId = item;
			itemCount = 1;
		}else if(diamond > 0){
			itemId = "DIAMOND";
			itemCount = diamond;
		}else{
			itemId = "COIN";
			itemCount = coin;
		}
		IdWithCount prize = new IdWithCount(itemId, itemCount);
		Debug.Log(prize.id + " " + prize.count);
		UIGAME.LotteryResult(prize);
	}
	public static void UserOnChat(string userId, string Content){
		int roomIndex = getUserIndexFromUserId(userId);
		if(roomIndex >= 0){
			BatteryAll[roomIndex].OnChat(Content);
		}
	}
	/// <summary>
	/// The time is in milliseconds from now. Before the game scene is ready, the status and coin
	/// are stored for later; after that, the UI is updated directly.
	/// </summary>
	public static void UserOnOnlinePrizeStart(OnlinePrizeStatus prizeStatus, int coin = 0, int time = 0){
		NowOnlinePrizeETA = DateTime.Now.AddMilliseconds(time);
		if(gameSceneReady){
			NowOnlinePrizeCoin = coin;
			UIGAME.SetOnlinePrize(prizeStatus, NowOnlinePrizeETA, coin);
		}else{
			NowOnlinePrizeState = prizeStatus;
			NowOnlinePrizeCoin = coin;
		}
	}
	public static void UserOnOnlinePrizeReady(string prizeId){
		NowOnlinePrizeId = prizeId;
		UIGAME.SetOnlinePrize(OnlinePrizeStatus.Ready, DateTime.Now, NowOnlinePrizeCoin);
	}
	public static void UserOnOnlinePrizeGet(){
	}
	/// <summary>
	/// The status is always stored, but the UI and the progress timer start only once the game
	/// scene is ready.
	/// </summary>
	public static void UserOnBriberyPrizeStatus(OnlinePrizeStatus prizeStatus, int nowBullet, int maxBullet, int time){
		NowBriberyPrizeETA = DateTime.Now.AddMilliseconds(time);
		NowBriberyNowProgress = nowBullet;
		NowBriberyTarget = maxBullet;
		Debug.Log("Now Bribery Status : " + prizeStatus + "  NowBriberyPrizeETA :: " + NowBriberyPrizeETA.ToString());
		NowBriberyPrizeState = prizeStatus;
		if(gameSceneReady){
			UIGAME.SetBriberyPrize(NowBriberyPrizeState, NowBriberyNowProgress, NowBriberyTarget, NowBriberyPrizeETA);
			TIMER.StartCheckBriberyPrizeProgress();
		}
	}
	public static void UserOnBriberyPrizeUpdate(){
		UIGAME.SetBriberyPrizeProgress(NowBriberyNowProgress, NowBriberyTarget);
	}
	public static void UserOnBriberyPrizeGet(){
		TIMER.StopCheckBriberyPrizeProgress();
		NowBriberyNowProgress = NowBriberyTarget;
		NowBriberyPrizeState = OnlinePrizeStatus.Finish;
		UIGAME.SetBriberyPrize(NowBriberyPrizeState, NowBriberyNowProgress, NowBriberyTarget, NowBriberyPrizeETA);
	}
	public static void UserOnQuitPvpSceneConfirm(){
		gotoScene(SystemSceneType.Lobby);
	}
	public static void UserOnSignedUpPvpReady(){
		SystemPvpSign = GoToPvpStatus.OnGotoPVP;
		gotoScene(SystemSceneType.Game, NowPvpInfo.type);
	}
	public static void UserOnFinishPvpScene(){
		ALERT.CreatWarningBox("本场PVP已经结束，赛果将通过邮件发送给您！", UserOnQuitPvpSceneConfirm, "PVP结束");
	}
	/// <summary>
	/// Resets all skill buttons. During a formation, torpedoes are disabled and any armed torpedo
	/// is dropped.
	/// </summary>
	public static void UserOnSetSkillStatus(bool needReset = true){
		SKILL.SetAuto(SkillStatus.Enabled, needReset);
		SKILL.SetLock(SkillStatus.Enabled, needReset);
		SKILL.SetRage(SkillStatus.Enabled, needReset);
		SKILL.SetTorpedo(SceneOnFormaiton ? SkillStatus.Disabled : SkillStatus.Enabled);
		if(SceneOnFormaiton){
			NowFireStatus.nextShoot = FireAmmoType.Bullet;
		}
	}
	public static void UserOnReadMail(string mailId){
		if(NowUserMailList.ContainsKey(mailId)){
			MailInfo info = NowUserMailList[mailId];
			info.isRead = true;
			if(info.mailType == MailType.SystemMail){
				WINDOW.OnRefreshSpecial(WindowType.MailBox, false);
			}else if(info.mailType == MailType.FriendMail){
				WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Message, false);
			}
		}
	}
	/// <summary>
	/// Coin and diamond entries are skipped here and other items go to the bag; the mail leaves the
	/// list once claimed.
	/// </summary>
	public static void UserOnGetMailItem(string mailId){
		if(NowUserMailList.ContainsKey(mailId)){
			MailInfo info = NowUserMailList[mailId];
			info.isGet = true;
			if(info.hasItem){
				foreach(IdWithCount item in info.items){
					if(item.id != "COIN" && item.id != "DIAMOND"){
						NowUser.GetItem(item);
					}
				}
			}
			NowUserMailList.Remove(mailId);
			WINDOW.OnRefreshSpecial(WindowType.MailBox, true);
		}
	}
	public static void UserOnDeleteMail(string mailId){
		if(NowUserMailList.ContainsKey(mailId)){
			MailInfo info = NowUserMailList[mailId];
			bool isSystemMail = info.mailType == MailType.SystemMail;
			NowUserMailList.Remove(mailId);
			if(isSystemMail){
				WINDOW.OnRefreshSpecial(WindowType.MailBox, true);
			}else{
				WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Message, true);
			}
		}
	}
	public static void UserOnSendMail(){
		WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Message, false);
		WINDOW.OnRefresh(WindowType.BagWindow);
	}
	/// <summary>
	/// The sale message shows saleValue × count.
	/// </summary>
	public static void UserOnSaleItem(string itemId, int itemCount = 1){
		NowUser.UseItem(itemId, itemCount);
		ItemInfo info = GD.GetItemInfo(itemId);
		ALERT.CreatWarningBox(DD.GetText("R_SaleFinish", (info.saleValue * itemCount).ToString()), null, DD.GetText("T_NormalAlert"));
		WINDOW.OnRefresh(WindowType.BagWindow);
	}
	public static void UserOnGiveItem(string itemId, int itemCount = 1){
		NowUser.UseItem(itemId, itemCount);
		ALERT.CreatWarningBox(DD.GetText("S_GiftFinish"), null, DD.GetText("T_NormalAlert"));
		WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.ItemBox);
		WINDOW.OnRefresh(WindowType.BagWindow);
	}
	/// <summary>
	/// With renewTime false, the list is redrawn from cached data without moving the cache time;
	/// the other list receivers below work the same way.
	/// </summary>
	public static void UserOnGetGiveRecorder(GiveRecorderInfo[] list, bool renewTime = true){
		if(renewTime){
			WhenUserGotGiveList = DateTime.Now;
			UserGotGiveListAtLeastOnce = true;
			UserGiveListStorage = list;
		}
		WINDOW.OnRefreshSpecial(WindowType.RecordBox, new object[]{list});
	}
	public static void UserOnGetTopDayList(TopBoardDayType type, TopBoardInfo[] list, TopBoardInfo self, bool renewTime = true){
		if(renewTime){
			TopBoardLocalStorage storage = getTopBoardByType(type);
			storage.isAtLeastGotOnce = true;
			storage.whenUserGotData = DateTime.Now;
			storage.allData = list;
			storage.selfData = self;
		}
		WINDOW.OnRefreshSpecial(WindowType.TopBoardDayBox, type, list, self);
	}
	public static void UserOnGetRequestList(RequestInfo[] list, bool renewTime = true){
		if(renewTime){
			WhenUserGotRequestList = DateTime.Now;
			UserGotRequestListOnce = true;
			UserRequestListStorage = list;
		}
		WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Request, list);
	}
	public static void UserOnGetFriendsList(FriendInfo[] list, bool renewTime = true){
		if(renewTime){
			WhenUserGotFriendsList = DateTime.Now;
			UserGotFriendsListOnce = true;
			UserFriendsListStorage = list;
		}
		WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Friend, list);
	}
	public static void UserOnAddFriend(){
		ALERT.CreatWarningBox(DD.GetText("S_AddFrindFinish"), null, DD.GetText("T_NormalAlert"));
	}
	/// <summary>
	/// Updates the cache and redraws from it without a new fetch.
	/// </summary>
	public static void UserOnRemoveFriend(string friendId){
		removeOneFriend(friendId);
		UserOnGetFriendsList(UserFriendsListStorage, false);
	}
	public static void UserOnDealRequest(string requestId, bool isConfirm){
		removeOneRequest(requestId);
		UserOnGetRequestList(UserRequestListStorage, false);
	}
	public static void UserOnWorldSpeaker(){
		ALERT.CreatWarningBox(DD.GetText("S_WorldSpeakerFinish"), null, DD.GetText("T_NormalAlert"));
	}
	public static void UserOnOpenPackage(){
		ALERT.CreatWarningBox(DD.GetText("S_OpenPackageFinish"), null, DD.GetText("T_NormalAlert"));
	}
	public static void UserOnBuyBattery(int batteryIndex){
		NowUser.AddBatteryToArmory(batteryIndex);
		WINDOW.OnRefresh(WindowType.BatteryManager);
	}
	public static void UserOnChangeBattery(int batteryIndex){
		NowUser.SetBattery(batteryIndex);
		WINDOW.OnRefresh(WindowType.BatteryManager);
		if(IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame)){
			int roomIndex = getUserIndexFromUserId(NowUser.userId);
			BatteryInfo info = GD.GetBatteryInfo(batteryIndex);
			BatteryAll[roomIndex].OnSetBattery(info);
		}
	}
	public static void UserOnChangeBattery(string userId, int batteryIndex){
		if(IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame)){
			int roomIndex = getUserIndexFromUserId(userId);
			if(roomIndex >= 0){
				BatteryInfo info = GD.GetBatteryInfo(batteryIndex);
				ShipUserList[roomIndex].SetBattery(batteryIndex);
				BatteryAll[roomIndex].OnSetBattery(info);
			}
		}
	}
	/// <summary>
	/// Prize items that belong in the bag are added to NowUser, and the skill bar refreshes when
	/// any arrived.
	/// </summary>
	public static void UserOnLevelUp(int level, long exp, string userId, IdWithCount[] prize){
		int roomIndex = getUserIndexFromUserId(userId);
		ShipUserList[roomIndex].levelUp(level, exp);
		BatteryAll[roomIndex].OnUserLevelUp(level, exp, prize);
		bool hasSkillItem = false;
		if(prize.Length > 0){
			foreach(IdWithCount item in prize){
				if(IsItemNeedGoBag(item.id)){
					NowUser.GetItem(item);
					hasSkillItem = true;
				}
			}
		}
		if(hasSkillItem){
			SKILL.OnSkillUpdate();
		}
	}
	/// <summary>
	/// Adds the experience and caps it at the level maximum, which at the max level is the bonus
	/// cap or 0. For example, 900 plus 200 with a cap of 1000 stores 1000.
	/// </summary>
	public static void UserOnLevelProgress(int exp, string userId){
		int roomIndex = getUserIndexFromUserId(userId);
		int level = ShipUserList[roomIndex].level;
		long nowExp = ShipUserList[roomIndex].exp;
		long maxExp = GD.GetLevelMaxExp(level);
		long newExp = nowExp + exp;
		if(level == MaxLevelDefine.maxLevel){
			if(MaxLevelDefine.isOpenBones){
				maxExp = MaxLevelDefine.bounsMaxExp;
			}else{
				maxExp = 0;
			}
		}
		if(newExp > maxExp){
			newExp = maxExp;
		}
		ShipUserList[roomIndex].exp = newExp;
		BatteryAll[roomIndex].OnUserLevelProgress(newExp);
	}
	#endregion
	#region >> ==================== 机器人系统
	/// <summary>
	/// Must run before robots are activated or their bullets checked, since those paths read these
	/// dictionaries.
	/// </summary>
	public static void InitRobotControl(){
		robotRoomIndexStorage = new Dictionary<string, int>();
		robotBulletStorage = new Dictionary<string, IdWithCount>();
		robotTargetFishStorage = new Dictionary<string, string>();
	}
	/// <summary>
	/// Under the RandomBuyu rule, the random name is replaced by a fixed prefix plus a seven-digit
	/// number.
	/// </summary>
	public static string getRobotName(){
		string result = RANDOMNAME.GetOneName ();
		RobotNameRule rule = NowBranchSetting.systemSetting.applyRobotNameRule;
		switch (rule) {
		case RobotNameRule.RandomBuyu:
			result = "捕鱼" + UnityEngine.Random.Range(1000000,9999999).ToString();
			break;
		}
		return result;
	}
	/// <summary>
	/// Fires only when there is a target fish. The bullet id carries the robot prefix and is
	/// registered with the shooter and gun value, plus two suffixed ids for batteryIndex 1, so that
	/// onRobotBulletHit can score the hits. The target's collider centre is projected to screen
	/// space and fed through UserOnFire like a real shot.
	/// </summary>
	public static bool onRobotShoot(string userId, int gunValue){
		bool result = false;
		string robotBulletId = getRobotBulletId ();
		FishControl targetFish = getRobotTargetFish (userId);
		if (targetFish != null) {
			UserData robotUser = getRobotUserInfo(userId);
			if(robotUser != null){
				robotBulletStorage.Add(robotBulletId, new IdWithCount(userId,gunValue));
				if(robotUser.batteryIndex == 1){
					robotBulletStorage.Add(robotBulletId + GS.TripleBulletIdSuffix[0], new IdWithCount(userId,gunValue));
					robotBulletStorage.Add(robotBulletId + GS.TripleBulletIdSuffix[1], new IdWithCount(userId,gunValue));
				}
			}
			Vector3 targetPos = targetFish.gameObject.GetComponent<BoxCollider>().bounds.center;
			Vector2 screenPos = Camera.main.WorldToScreenPoint(targetPos);
			UserOnFire(userId, screenPos, gunValue, robotBulletId);
			result = true;
		}
		return result;
	}
	/// <summary>
	/// Only applies while under the branch's robot limit. The loop does not stop early, so the
	/// highest free seat is returned; for example, seats 1 and 3 free gives 3.
	/// </summary>
	public static bool onCheckRobotNeed(out int targetRoomIndex){
		targetRoomIndex = -1;
		bool result = false;
		if (robotRoomIndexStorage.Count < NowBranchSetting.systemSetting.maxRobotCount) {
			for (int i = 0; i < 4; i++) {
				if(ShipUserList[i] == null){
					targetRoomIndex = i;
					result = true;
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Bullets without a stored entry have a null id and are ignored. Coin = scene gun ratio × rage
	/// factor (2 or 1) × bullet gun value × fish score; for example, 1 × 2 × 50 × 10 = 1000. The
	/// bullet entry is removed whether or not the fish died.
	/// </summary>
	public static void onRobotBulletHit(string bulletId, string fishId){
		IdWithCount robotInfo = getRobotBulletInfo (bulletId);
		if (robotInfo.id != null) {
			UserData robotUser = getRobotUserInfo (robotInfo.id);
			if (robotUser != null) {
				int fishScore = 1;
				int robotCoin = 0;
				IdWithCount[] itemList = new IdWithCount[0];
				if(FM.IsFishDead(fishId,out fishScore, out robotCoin, out itemList)){
					int rageRatio = robotUser.rage ? 2 : 1;
					int coin = NowSceneInfo.gunRatio * rageRatio * robotInfo.count * fishScore;
					UserOnFishDead(robotInfo.id, fishId, coin, robotCoin, itemList);
					ROBOT.OnRobotFishDead(robotUser.userId, coin, robotCoin);
				}
			}
			robotBulletStorage.Remove(bulletId);
		}
	}
	/// <summary>
	/// An occupied seat is left alone. The robot gets a GUID user id and joins like a player, with
	/// isRobot set so that the join does not evict it.
	/// </summary>
	public static void onActiveRobot(int roomIndex){
		if (ShipUserList [roomIndex] != null) {
			return;
		}
		string userId = Guid.NewGuid().ToString();
		Debug.Log("Add Robot : " + userId);
		UserData user = ROBOT.OnRobotActive(userId);
		robotRoomIndexStorage.Add(userId, roomIndex);
		ShipUserJoin (roomIndex, user, true);
	}
	/// <summary>
	/// Clears the robot bookkeeping, tells ROBOT, then removes the robot from its seat like a
	/// leaving player.
	/// </summary>
	public static void onDeactiveRobot(int roomIndex){
		if (isRoomIndexTakenByRobot (roomIndex)) {
		    string robotId = getRobotUserIdByRoomIndex(roomIndex);
			if(robotId != null){
				removeRobotRoomIndexStorage(robotId);
				removeRobotTargetFishStorage(robotId);
			}
			ROBOT.OnRobotDeactive(robotId);
			ShipUserLeft(robotId);
		}
	}
	public static void onDeactiveRobot(string robotId){
		if (robotRoomIndexStorage.ContainsKey (robotId)) {
			onDeactiveRobot (robotRoomIndexStorage [robotId]);
		}
	}
	private static bool isRoomIndexTakenByRobot(int roomIndex){
		return robotRoomIndexStorage.ContainsValue (roomIndex);
	}
	private static void removeRobotRoomIndexStorage(string robotId){
		robotRoomIndexStorage.Remove (robotId);
	}
	private static void removeRobotTargetFishStorage(string robotId){
		robotTargetFishStorage.Remove (robotId);
	}
	private static string getRobotUserIdByRoomIndex(int roomIndex){
		string result = null;
		foreach (KeyValuePair<string,int> pair in robotRoomIndexStorage) {
			if(pair.Value == roomIndex){
				result = pair.Key;
				break;
			}
		}
		return result;
	}
	private static bool isBulletFromRobot(string bulletId){
		return bulletId.StartsWith (GS.RobotBulletIdPrefix);
	}
	/// <summary>
	/// The default has a null id and count 1, or the scene minimum gun value during a game; only a
	/// registered robot bullet replaces it.
	/// </summary>
	private static IdWithCount getRobotBulletInfo(string bulletId){
		IdWithCount result = new IdWithCount (null, 1);
		if (IsState (SystemStatus.Game)) {
			result.count = NowSceneInfo.minGunValue;
		}
		if (isBulletFromRobot (bulletId)) {
			if(robotBulletStorage.ContainsKey(bulletId)){
				result = robotBulletStorage[bulletId];
			}
		}
		return result;
	}
	private static UserData getRobotUserInfo(string userId){
		UserData result = null;
		int roomIndex = getUserIndexFromUserId (userId);
		if (roomIndex >= 0) {
			result = ShipUserList [roomIndex];
		}
		return result;
	}
	/// <summary>
	/// Keeps the remembered fish while it still exists. Otherwise it picks a large fish, then a
	/// middle one, and remembers the new choice or null.
	/// </summary>
	private static FishControl getRobotTargetFish(string userId){
		string fishId = null;
		if (! robotTargetFishStorage.ContainsKey (userId)) {
			robotTargetFishStorage.Add(userId,fishId);
		}
		fishId = robotTargetFishStorage [userId];
		FishControl result = fishId == null ? null : FM.GetFish (fishId);
		if (result == null) {
			result = FM.GetTargetFish(FishSizeType.Large);
			if(result == null){
				result = FM.GetTargetFish(FishSizeType.Middle);
			}
		}
		robotTargetFishStorage [userId] = result == null ? null : result.id;
		return result;
	}
	private static string getRobotBulletId(){
		return GS.RobotBulletIdPrefix + GetBulletId ();
	}
	#endregion
	#region >> ==================== UI业务逻辑
	/// <summary>
	/// 玩家退出游戏时调用的方法
	/// </summary>
	public static void GotoLobbyScene(){
		// In PvP the user must confirm before leaving.
		if(IsPvpGameScene()){
			ALERT.CreatAlertBox(DD.GetText("S_QuitPvp"),UserOnQuitPvpSceneConfirm, DD.GetText("T_NormalAlert"));
		}else{
			gotoScene(SystemSceneType.Lobby);
		}
	}
	/// <summary>
	/// 玩家退出游戏，所有特效窗口
	/// </summary>
	public static void GotoLobbySceneSimple(){
		gotoScene(SystemSceneType.Lobby);
	}
	/// <summary>
	/// 初始化登录方法
	/// </summary>
	public static void GotoLoginScene(){
		// The scene change is requested first; then networking stops and the connection and login
		// flags are reset.
		gotoScene(SystemSceneType.Login);
		POST.StopNet ();
		SystemConnectionStatus.initNew ();
		ResetLoginStatus ();
	}
	/// <summary>
	/// Returns false, with no message, when the user's max gun value is below the room minimum.
	/// </summary>
	public static bool GotoGameScene(SceneDetailType type){
		SceneInfo info = GD.GetSceneInfo (type);
		if (NowUser.maxGunValue >= info.minGunValue) {
			gotoScene(SystemSceneType.Game, type);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns false when below the entry gun value. Otherwise it stores the info and, when triple
	/// batteries are not allowed in PvP, switches to battery 0 before signing up. The scene itself
	/// is entered later by UserOnSignedUpPvpReady.
	/// </summary>
	public static bool GotoPvpScene(int index){
		PvpSignUpInfo info = GD.GetPvpSignUpInfo (index);
		if (NowUser.maxGunValue >= info.requireGunValue) {
			NowPvpInfo = info;
			if(! NowBranchSetting.systemSetting.allowPVPTripleBattery){
				onUserChangeBattery (0);
			}
			POST.MsgOut (NetMessageType.SignUpPvp, index);
			return true;
		}
		return false;
	}
	/// <summary>
	/// The grand prize uses sign-up info 5, with no gun value check.
	/// </summary>
	public static void GotoPvpGrand(){
		NowPvpInfo = GD.GetPvpSignUpInfo (5);
		if(! NowBranchSetting.systemSetting.allowPVPTripleBattery){
			onUserChangeBattery (0);
		}
		POST.MsgOut (NetMessageType.SignUpGrand);
	}
	public static void GotoBank(){
		POST.MsgOut (NetMessageType.BankJoin);
		GameCenter.gotoScene (SystemSceneType.Bank);
	}
	private static string getPoolName(SystemPoolType type){
		string result = null;
		switch (type) {
		case SystemPoolType.FishPool:
			result = "FishPool";
			break;
		case SystemPoolType.BulletPool:
			result = "BulletPool";
			break;
		case SystemPoolType.ParticlePool:
			result = "ParticlePool";
			break;
		case SystemPoolType.AnimationPool:
			result = "AnimationPool";
			break;
		case SystemPoolType.UIPool:
			result = "UIPool";
			break;
		}
		return result;
	}
	/// <summary>
	/// 进入新场景
	/// </summary>
	/// <param name="type">Type.</param>
	static void gotoScene(SystemSceneType mainType, SceneDetailType type = SceneDetailType.PVENewbie)
	{
		// Only records the target scene and moves the state to Transfer with sub-state Init; it
		// loads no scene itself.
		WINDOW.ResetScanCodeCam ();
		NowSceneType = mainType;
		NowDetailSceneType = type;
		SetState (SystemStatus.Transfer);
		SetState (SystemTransferStatus.Init);
	}
	private static void QuitGame(){
		Application.Quit ();
	}
	/// <summary>
	/// 使用炮台开火和锁定方法的时候，调用的方法，
	/// </summary>
	/// <returns>The battery check lock fish.</returns>
	/// <param name="registedIndex">Registed index.</param>
	private static bool onBatteryCheckLockFish(int registedIndex, out FishControl fish)
	{
		if (!FishManagerRegisted && !BatteryAllRegisted) {
			fish = null;
			return false;
		}
		// Maps the battery's registration slot to a seat. For the local user, a fish is returned
		// only while lock is on; other seats get whatever fish they have locked.
		int index = getUserIndexFromBattery (registedIndex);
		string userId = ShipUserList [index].userId;
		bool isSelf = IsUserMainUser(ShipUserList [index].userId);
		if (isSelf && ! NowFireStatus.isLockFish) {
			fish = null;
			return false;
		} else {
			fish = FM.GetUserLockFish(userId, isSelf);
			return fish == null ? false : true;
		}
	}
	private static int getUserIndexFromBattery(int index){
		return BatteryIndexList [index];
	}
	/// <summary>
	/// Returns -1 when the user is not seated; if an id appears twice, the last seat wins.
	/// </summary>
	private static int getUserIndexFromUserId(string userId){
		int result = -1;
		for (int i = 0; i < ShipUserList.Length; i++) {
			if(ShipUserList[i] != null && ShipUserList[i].userId == userId){
				result = i;
			}
		}
		return result;
	}
	/// <summary>
	/// Rebuilds the cached array without that id; the request list helper below does the same.
	/// </summary>
	private static void removeOneFriend(string friendId){
		List<FriendInfo> remainingFriends = new List<FriendInfo>();
		if (UserFriendsListStorage.Length > 0) {
			foreach (FriendInfo info in UserFriendsListStorage) {
				if(info.id != friendId){
					remainingFriends.Add(info);
				}
			}
		}
		UserFriendsListStorage = remainingFriends.ToArray ();
	}
	private static void removeOneRequest(string requestId){
		List<RequestInfo> remainingRequests = new List<RequestInfo>();
		if (UserRequestListStorage.Length > 0) {
			foreach (RequestInfo info in UserRequestListStorage) {
				if(info.id != requestId){
					remainingRequests.Add(info);
				}
			}
		}
		UserRequestListStorage = remainingRequests.ToArray ();
	}
	/// <summary>
	/// Creates one entry per enum value, keyed by its name; the numeric value is also passed to the
	/// TopBoardLocalStorage constructor.
	/// </summary>
	private static void initTopDayLocalStorage(){
		TopDayStorage = new Dictionary<string, TopBoardLocalStorage> ();
		foreach (int type in Enum.GetValues(typeof(TopBoardDayType))) {
			TopBoardDayType typeFlag = (TopBoardDayType)type;
			TopDayStorage.Add(typeFlag.ToString(),new TopBoardLocalStorage(typeFlag,type));
		}
	}
	private static TopBoardLocalStorage getTopBoardByType(TopBoardDayType type){
		return TopDayStorage [type.ToString ()];
	}
	/// <summary>
	/// Parses each comma-separated part with IPAddressRange.Parse, so a malformed part throws.
	/// </summary>
	private static void initIPFilterPool(){
		List<IPAddressRange> outList = new List<IPAddressRange> ();
		string[] inList = IPAddressFilterPoolString.Split (','); 
		foreach (string range in inList) {
			outList.Add(IPAddressRange.Parse(range));
		}
		IPAddressFilterPool = outList.ToArray ();
	}
	/// <summary>
	/// Normalises each octet through int.Parse, which drops leading zeros (007 becomes 7), and
	/// joins the ranges with a trailing comma. Each range needs exactly two ends.
	/// </summary>
	private static string trimIpRangePoolString(string input){
		string[] ranges = input.Split (',');
		string result = string.Empty;
		foreach (string range in ranges) {
			string[] ends = range.Split(new char[1]{'-'});
			string[] trimmedEnds = new string[2];
			int endIndex = 0;
			foreach (string end in ends) {
				string[] octets = end.Split(new char[1]{'.'});
				string trimmedEnd = string.Empty;
				int octetIndex = 0;
				foreach (string octet in octets) {
					trimmedEnd += int.Parse (octet);
					if(octetIndex != 3){
						trimmedEnd += ".";
					}
					octetIndex++;
				}
				trimmedEnds [endIndex] = trimmedEnd;
				endIndex++;
			}
			result += trimmedEnds[0] + "-" + trimmedEnds[1] + ",";
		}
		return result;
	}
	#endregion
	#region >> ==================== 配置接口
	/// <summary>
	/// 平台版本
	/// ClassVersion：课堂版
	/// ArcadeVersion：街机
	/// ThousandVersion：千炮
	/// </summary>
	public static string GetXmlDocKey(XMLSettingKey key, PuppetIdentifier puppet = PuppetIdentifier.OriginalVersion)
	{
		#region >> ----- 设置根目录变量
		// Builds the lookup key under update/, adding a fork-specific segment for daily dial, scan
		// code and promo events. For example, DailyDial on BaiduVersion gives
		// update/fork/baidu/dailydialA. Settings keys replace the root with a settings/ path, and
		// an unknown key returns update/ alone.
		string rootPath = "update/";
		string puppetPath = string.Empty;
		string forkPath = string.Empty;
		switch (puppet) {
		case PuppetIdentifier.ArcadeVersion:
			puppetPath = "puppet/acade/";
			break;
		case PuppetIdentifier.ClassVersion:
			puppetPath = "puppet/class/";
			break;
		case PuppetIdentifier.ThousandVersion:
			puppetPath = "puppet/thousand/";
			break;
		case PuppetIdentifier.OriginalVersion:
			break;
		default:
			puppetPath = "puppet/" + puppet.ToString().ToLower() + "/";
			break;
		}
		puppetPath = string.Empty;
		#endregion
		#region >> ----- 设置运营商变量
		// Forks not listed get no fork segment.
		switch (NowForkInfo.type) {
		case ForkIdentifier.OriginalVersion:
			forkPath = "fork/ori/";
			break;
		case ForkIdentifier.BaiduVersion:
			forkPath = "fork/baidu/";
			break;
		case ForkIdentifier.QQVersion:
			forkPath = "fork/qq/";
			break;
		case ForkIdentifier.HuaWeiVersion:
			forkPath = "fork/huawei/";
			break;
		case ForkIdentifier.LenovoVersion:
			forkPath = "fork/lenovo/";
			break;
		case ForkIdentifier.OppoVersion:
			forkPath = "fork/oppo/";
			break;
		case ForkIdentifier.U360Version:
			forkPath = "fork/qihoo/";
			break;
		case ForkIdentifier.VivoVersion:
			forkPath = "fork/vivo/";
			break;
		case ForkIdentifier.XiaoMiVersion:
			forkPath = "fork/xiaomi/";
			break;
		}
		#endregion
		switch (key) {
		case XMLSettingKey.OpenMasterI:
			rootPath += "openmasteri";
			break;
		case XMLSettingKey.OpenMasterII:
			rootPath += "openmasterii";
			break;
		case XMLSettingKey.GuestLogin:
			rootPath += "guestlogin";
			break;
		case XMLSettingKey.WeixinLogin:
			rootPath += "weixinlogin";
			break;
		case XMLSettingKey.QQLogin:
			rootPath += "qqlogin";
			break;
		case XMLSettingKey.FastRegister:
			rootPath += "fastregister";
			break;
		case XMLSettingKey.NormalRegister:
			rootPath += "normalregister";
			break;
		case XMLSettingKey.ShowTopboard:
			rootPath += "topboard";
			break;
		case XMLSettingKey.ShowSystemBroadcast:
			rootPath += "systembroadcast";
			break;
		case XMLSettingKey.ShowWorldSpeaker:
			rootPath += "worldspeaker";
			break;
		case XMLSettingKey.ShowOpenPackage:
			rootPath += "openpackage";
			break;
		case XMLSettingKey.ShowBank:
			rootPath += "bank";
			break;
		case XMLSettingKey.DailyDial:
			rootPath += forkPath;
			rootPath += "dailydialA";
			break;
		case XMLSettingKey.ScanCode:
			rootPath += forkPath;
			rootPath += "scancode";
			break;
		case XMLSettingKey.IosWeixinPay:
			rootPath += "iosweixinpay";
			break;
		case XMLSettingKey.IosAliPay:
			rootPath += "iosalipay";
			break;
		case XMLSettingKey.IosShowAppleStore:
			rootPath += puppetPath;
			rootPath += "iosshowapplestore";
			break;
		case XMLSettingKey.AppleCodeVersion:
			rootPath += puppetPath;
			rootPath += "applecodeversion";
			break;
		case XMLSettingKey.IosVersion:
			rootPath += puppetPath;
			rootPath += "iosversion";
			break;
		case XMLSettingKey.BankCoolDownDuration:
			rootPath += "bankcooldownduration";
			break;
		case XMLSettingKey.PublicLoginServerAddress:
			rootPath += "publicloginserver";
			break;
		case XMLSettingKey.GuestCharge:
			rootPath += "iosguestcharge";
			break;
		case XMLSettingKey.PVETripleBattery:
			rootPath += "pvetriplebattery";
			break;
		case XMLSettingKey.PVPTripleBattery:
			rootPath += "pvptriplebattery";
			break;
		case XMLSettingKey.PVPGrandTripleBattery:
			rootPath += "pvpgrandtriplebattery";
			break;
		case XMLSettingKey.ApplyRobotSystem:
			rootPath += "applyrobotsystem";
			break;
		case XMLSettingKey.MaxRobotCount:
			rootPath += "maxrobotcount";
			break;
		case XMLSettingKey.AndroidVersion:
			rootPath += "version";
			break;
		case XMLSettingKey.AndroidSDKVersion:
			rootPath += "sdkversion";
			break;
		case XMLSettingKey.MarketExchange:
			rootPath += "marketexchange";
			break;
		case XMLSettingKey.IosMarketExchange:
			rootPath += "iosmarketexchange";
			break;
		case XMLSettingKey.AndroidMarketExchange:
			rootPath += "androidmarketexchange";
			break;
		case XMLSettingKey.IosBindPhone:
			rootPath += "iosbindphone";
			break;
		case XMLSettingKey.PublicLoginServerBackupAddress:
			rootPath += "publicloginserverbackup/loginserver";
			break;
		case XMLSettingKey.WechatUseHeepay:
			rootPath += "weixinuseheepay";
			break;
		case XMLSettingKey.PromoEvents:
			rootPath += forkPath;
			rootPath += "promoevents";
			break;
		case XMLSettingKey.PublicGameServerAddress:
			rootPath += "publicgameserver/gameserver";
			break;
			//配置路径
		case XMLSettingKey.SettingPvpGrandPrizeMinGunValue:
			rootPath = "settings/pvpgrandprizemingunvalue";
			break;
		case XMLSettingKey.SettingPreDiamondCostCoin:
			rootPath = "settings/prediamondcostcoin";
			break;
		case XMLSettingKey.SettingPvpInfoes:
			rootPath = "settings/pvpinfoes";
			break;
		case XMLSettingKey.SettingIosGoodsIdList:
			rootPath = "settings/iosgoodsidlist";
			break;
		case XMLSettingKey.SettingLotteryInfoes:
			rootPath = "settings/lotteryinfoes";
			break;
		case XMLSettingKey.SettingBatteryUpgradeInfoes:
			rootPath = "settings/batteryupgradeinfo";
			break;
		case XMLSettingKey.SettingBatteryUpgradeInfoesPC:
			rootPath = "settings/batteryupgradeinfopc";
			break;
		case XMLSettingKey.UserLevelInfoes:
			rootPath = "settings/userlevelinfo";
			break;
		}
		return rootPath;
	}
    #endregion
	#region >> ==================== 超时错误处理
	/// <summary>
	/// Maps each timeout to its error text, and a union goods timeout also closes the shop. Issues
	/// not listed show the system error.
	/// </summary>
	public static void UserOnErrorRespones(SystemTimeOutIssue type){
		ErrorDefine errorType = ErrorDefine.SYSTEM;
		WINDOW.LoadingEnd ();
		switch (type) {
		case SystemTimeOutIssue.WechatAuth:
			errorType = ErrorDefine.WECHAT_AUTH_TIMEOUT;
			break;
		case SystemTimeOutIssue.PayMoneyWechat:
			errorType = ErrorDefine.PAY_MONEY_TIMEOUT;
			break;
		case SystemTimeOutIssue.PayMoneyAli:
			errorType = ErrorDefine.PAY_MONEY_TIMEOUT;
			break;
		case SystemTimeOutIssue.QQAuth:
			errorType = ErrorDefine.QQ_AUTH_TIMEOUT;
			break;
		case SystemTimeOutIssue.PayMoneyIos:
			errorType = ErrorDefine.PAY_MONEY_TIMEOUT;
			break;
		case SystemTimeOutIssue.PayMoneyWechatHeePay:
			errorType = ErrorDefine.PAY_MONEY_TIMEOUT;
			break;
		case SystemTimeOutIssue.UnionGoodsGetGoods:
			errorType = ErrorDefine.UNION_GOODS_GET_GOODS_TIMEOUT;
			WINDOW.CloseShop();
			break;
		}
		ALERT.CreatWarningBox (DD.GetErrorText(errorType), null, DD.GetText("T_NormalAlert"));
	}
	/// <summary>
	/// Shows the text, then reuses the message-type overload with alert off just to end loading.
	/// Phone code requests also reset their send buttons, and a failed order clears its timeout and
	/// closes the shop.
	/// </summary>
	public static void UserOnErrorRespones(ConnectionHTTPType type, string desc){
		ALERT.CreatWarningBox (desc, null, DD.GetText("T_NormalAlert"));
		UserOnErrorRespones (NetMessageType.LoginServerRegister, ErrorDefine.SUCCESS, false);
		switch (type) {
		case ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode:
			UILOGIN.SendPhoneCodeForFastResult();
			break;
		case ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode:
			UILOGIN.SendPhoneCodeForNormalResult();
			break;
		case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
			UILOGIN.SendPhoneCodeForSMSResult();
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
			SystemConnectionStatus.triggerClearTimeOut();
			WINDOW.CloseShop ();
			break;
		}
	}
	/// <summary>
	/// Shows the given text, then runs the per-type cleanup without a second alert.
	/// </summary>
	public static void UserOnErrorRespones(NetMessageType type, string desc){
		ALERT.CreatWarningBox (desc, null, DD.GetText("T_NormalAlert"));
		UserOnErrorRespones (type, ErrorDefine.SUCCESS, false);
	}
	/// <summary>
	/// With alert on, money errors offer a shop button and other errors show a warning. Per-type
	/// cleanup then ends loading or refreshes the affected window, and NEED_SMS_LOGIN on login also
	/// opens the SMS login view.
	/// </summary>
	public static void UserOnErrorRespones(NetMessageType type, ErrorDefine error, bool alert = true){
		string desc = DD.GetErrorText(error);
		if(alert){
			int shopType = -1;
			if(IsErrorNeedBuyMoney(error,out shopType)){
				switch(shopType){
				case 1:
					ALERT.CreatAlertBox(desc, WINDOW.OpenShopCoin, DD.GetText("T_Warning"),DD.GetText("B_Charge"),"取消",null);
					break;
				case 2:
					ALERT.CreatAlertBox(desc, WINDOW.OpenShopDiamond, DD.GetText("T_Warning"),DD.GetText("B_Buy"),"取消",null);
					break;
				case 3:
					ALERT.CreatAlertBox(DD.GetErrorText(error), WINDOW.OpenShopDiamond, DD.GetText("T_Warning"),DD.GetText("B_Buy"),"取消",null);
					break;
				}
			}else{
				ALERT.CreatWarningBox (desc, null, DD.GetText("T_Warning"));
			}
		}
		switch (type) {
		case NetMessageType.TokenLogin:
			WINDOW.LoadingEnd ();
			break;
		case NetMessageType.ModifyLoginPass:
			WINDOW.ResultForModifyLoginPass();
			break;
		case NetMessageType.WeChatAuth:
			WINDOW.LoadingEnd ();
			break;
		case NetMessageType.QQAuth:
			WINDOW.LoadingEnd ();
			break;
		case NetMessageType.ForkAuth:
			WINDOW.LoadingEnd ();
			break;
		case NetMessageType.LoginServer:
			if(error == ErrorDefine.NEED_SMS_LOGIN){
				UILOGIN.ShowSMSLogin();
			}
			WINDOW.LoadingEnd ();
			break;
		case NetMessageType.LoginServerRegister:
			WINDOW.LoadingEnd ();
			break;
		case NetMessageType.Buy:
			WINDOW.LoadingEnd ();
			break;
		case NetMessageType.IntoShip:
			break;
		case NetMessageType.BatteryUpgrade:
			break;
		case NetMessageType.Lottery:
			break;
		case NetMessageType.SignUpPvp:
			WINDOW.OnRefreshSpecial(WindowType.PVPFastWindow,error);
			break;
		case NetMessageType.SignUpGrand:
			break;
		case NetMessageType.MailRead:
			break;
		case NetMessageType.MailGet:
			break;
		case NetMessageType.MailDelete:
			break;
		case NetMessageType.MailSend:
			break;
		case NetMessageType.ItemSale:
			break;
		case NetMessageType.ItemGive:
			break;
		case NetMessageType.SkillUse:
			break;
		case NetMessageType.UserAddFriend:
			break;
		case NetMessageType.UserRequestDeal:
			break;
		case NetMessageType.WorldSpeaker:
			break;
		case NetMessageType.OpenPackage:
			break;
		case NetMessageType.BankDeposit:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.BankDraw:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.BankQuickModifyPass:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.MarketExchange:
			WINDOW.LoadingEnd();
			break;
		}
	}
	#endregion
	#region >> ==================== Android工具，调用Android方法
	/// <summary>
	/// 获取安卓平台调用实例
	/// </summary>
	/// <returns>The android target.</returns>
	static AndroidJavaObject getAndroidTarget()
	{
		// Uses Unity's standard UnityPlayer.currentActivity handle, which exists only in an
		// Android player.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		return jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	/// <summary>
	/// Calls the named Java method on the activity, either with no argument or with one string.
	/// </summary>
	private static void CallAndroid(string method, string param = null)
	{
		AndroidJavaObject tTarget = getAndroidTarget();
		if(param == null){
			tTarget.Call(method);
		}else{
			tTarget.Call(method, param);
		}
	}
	#endregion
}
