/*
 * Enumerations naming the game's network message kinds, stored preference and XML setting keys,
 * the status values of each scene (loading, login, lobby, game, bank, transfer), windows, pools,
 * skills, torpedo levels and payment kinds. Most take implicit values counting up from 0 in
 * declaration order, so adding a member anywhere but the end renumbers every member after it. A
 * few set explicit values instead, and some of those leave 0 unnamed, which is then the default of
 * any unset field of that type.
 */
using System;

/// <summary>
/// NetMessageType has 71 members, TokenLogin at 0 through SollaRenBuy at 70; a member's integer
/// value is its position, e.g. Shoot is 4.
/// </summary>
public enum NetMessageType
{
    TokenLogin,
    Login,
    IntoShip,
    GetUserInfo,
    Shoot,
    ShootTorpedo,
    LockFish,
    RageFire,
    BulletHit,
    TorpedoHit,
    BatteryUpgrade,
    ItemList,
    LeftShip,
    Lottery,
    Buy,
    SignUpPvp,
    SignUpGrand,
    SignUpCancel,
    MailList,
    PvpGrandQuery,
    MailRead,
    MailGet,
    MailDelete,
    MailSend,
    ItemSale,
    ItemGive,
    UserGiveList,
    SkillUse,
    GetOnlinePrize,
    Chat,
    TopBoardDay,
    UserInfoUpdate,
    UserRequestList,
    UserFriendsList,
    UserAddFriend,
    UserRemoveFriend,
    UserRequestDeal,
    LoginServer,
    LoginServerRegister,
    ConnectionHTTP,
    WeChatAuth,
    EvroTixOrder,
    EvroTixBuy,
    ModifyLoginPass,
    RoomCount,
    EvroTixUpdatePassword,
    TaskSign,
    QQAuth,
    SkillInfo,
    WorldSpeaker,
    OpenPackage,
    BankJoin,
    BankLeave,
    BankDeposit,
    BankDraw,
    BankCheckPassStatus,
    BankQuery,
    BankQuickModifyPass,
    SystemConfig,
    BatteryBuy,
    BatteryExchange,
    MarketExchange,
    GetBriberyPrize,
    ForkAuth,
    DailyDialStatus,
    DailyDialRoll,
    PromoEventsInit,
    PromoEventDraw,
    PromoEventAction,
    PromoEventUpdate,
    SollaRenBuy,
}

/// <summary>
/// Idle is 0 and so the value of an unset OnlinePrizeStatus.
/// </summary>
public enum OnlinePrizeStatus
{
    Idle,
    Cooldown,
    Ready,
    Finish,
}

public enum PaymentType
{
    IAP,
    General,
}

public enum PrefsSettingKey
{
    SoundMusicOn,
    SoundEffectOn,
    StoreUserName,
    StoreUserPass,
    IsStoreUserInfo,
    OrderCheckList,
    StoreMid,
    StoreSid,
    SoundBulletOn,
    PvpGrandPrizeMinGunValue,
    PreDiamondCostCoin,
    PvpInfoJSON,
    MarketInfoJSON,
    ServerAddress,
    LotteryInfoJSON,
    LastOpenFirstCharge,
    BatteryUpgradeInfoJSON,
    UserLevelInfoJSON,
    StoreUserAuth,
}

/// <summary>
/// Unity stores serializable enum fields as their integer value, so renaming a member keeps saved
/// data but inserting or reordering members remaps it.
/// </summary>
[Serializable]
public enum PromoEventImageSize
{
    FullSize,
    ThridSize,
}

[Serializable]
public enum PromoEventType
{
    PublicNotice,
    VisiteWebsite,
    InternalAction,
    DrawReward,
}

/// <summary>
/// Values follow position: OriginalVersion is 0 to ClassVersion 3, so CLI005Version is 4 and
/// CLI015Version is 14.
/// </summary>
[Serializable]
public enum PuppetIdentifier
{
    OriginalVersion,
    ArcadeVersion,
    ThousandVersion,
    ClassVersion,
    CLI005Version,
    CLI006Version,
    CLI007Version,
    CLI008Version,
    CLI009Version,
    CLI010Version,
    CLI011Version,
    CLI012Version,
    CLI013Version,
    CLI014Version,
    CLI015Version,
}

public enum RequestType
{
    FriendRequest,
}

public enum RobotNameRule
{
    RandomBuyu,
    RandomAll,
}

/// <summary>
/// Starts at 1, so 0, the default of an unset SceneDetailType such as SceneInfo.type, names no
/// member.
/// </summary>
public enum SceneDetailType
{
    PVENewbie = 1,
    PVEMiddle = 2,
    PVEPro = 3,
    PVPSpeedNewbie = 4,
    PVPSpeedMiddle = 5,
    PVPSpeedPro = 6,
    PVPSpeedMaster = 7,
    PVPGrandPrize = 8,
    /// <summary>
    /// The two master PVE scenes take 9 and 10, after the PVP values, so PVE types do not form one
    /// contiguous range.
    /// </summary>
    PVEMasterI = 9,
    PVEMasterII = 10,
}

public enum ShopViewType
{
    Idle,
    Coin,
    CoinIAP,
    Diamond,
    Vip,
    Package,
}

public enum SkillStatus
{
    Locked,
    Enabled,
    Disabled,
    OnSelected,
    OnCooldown,
}

public enum SkillType
{
    Lock,
    Auto,
    Mutiple,
    Torpedo,
    Rage,
}

public enum SoundEffectType
{
    NormalButton,
    GetCoin,
    Fire,
    Torpedo,
    LargeFishDead,
    Warning,
    Rage,
}

public enum StateInState
{
    Idle,
    Enter,
    Update,
    Exit,
}

public enum SystemBankStatus
{
    CheckPassStatus,
    ForceModifyPass,
    InBank,
    ServerResponseError,
}

public enum SystemGameStatus
{
    InitEnvironment,
    InitShip,
    InGame,
    GameGetGameServer,
}

public enum SystemLoadingStatus
{
    Idle,
    CheckNetConnection,
    NetConnenctionFail,
    CheckVersion,
    CheckSettings,
}

public enum SystemLobbyStatus
{
    Idle,
    InitEnvironment,
    DailyPopup,
    InLobby,
    LobbyGetGameServer,
}

public enum SystemLoginStatus
{
    Idle,
    GetGameServer,
    NoGameServer,
    ConnectToServer,
    ConnectTimeOut,
    ConnectFail,
    LoginUser,
    PCLoginFail,
    LowVersion,
    GetAuth,
}

public enum SystemPoolType
{
    FishPool,
    BulletPool,
    ParticlePool,
    AnimationPool,
    UIPool,
}

/// <summary>
/// Matches SystemStatus for Loading through Game (0 to 3), but Bank is 4 here and 5 there because
/// SystemStatus puts Transfer at 4; a cast of SystemSceneType.Bank to SystemStatus yields Transfer.
/// </summary>
public enum SystemSceneType
{
    Loading,
    Login,
    Lobby,
    Game,
    Bank,
}

public enum SystemStatus
{
    Loading,
    Login,
    Lobby,
    Game,
    Transfer,
    Bank,
}

public enum SystemTimeOutIssue
{
    WechatAuth,
    QQAuth,
    ForkAuth,
    PayMoneyWechat,
    PayMoneyAli,
    PayMoneyIos,
    PayMoneyWechatHeePay,
    PayMoneyFork,
    UnionGoodsGetGoods,
}

public enum SystemTransferStatus
{
    Init,
    Transfer,
}

/// <summary>
/// Starts at 1 like SceneDetailType, leaving 0 unnamed.
/// </summary>
public enum TopBoardDayType
{
    NewUser = 1,
    ItemUseSale = 2,
    ItemGive = 3,
    MostCoin = 4,
}

public enum TorpedoType
{
    Level0,
    Level1,
    Level2,
    Level3,
    Level4,
    Level5,
}

/// <summary>
/// Explicit values: 1 to 4, then 101 upward with 103, 105 and 106 skipped; casting an unlisted
/// number gives an unnamed value rather than failing.
/// </summary>
[Serializable]
public enum UnionGoodsPayType
{
    Alipay = 1,
    Wechat = 2,
    IosIAP = 3,
    HeepayWechat = 4,
    Baidu = 101,
    Coolpad = 102,
    Kugou = 104,
    Wandoujia = 107,
    Iapppay = 108,
    UC = 109,
    Midas = 110,
    Lenovo = 111,
    U360 = 112,
    Xiaomi = 113,
    Oppo = 114,
    Vivo = 115,
    Huawei = 116,
}

public enum UserTaskAction
{
    OpenBag,
}

public enum WeaponType
{
    Normal,
}

public enum WindowType
{
    UpgradeWindow,
    BagWindow,
    LotteryWindow,
    ChatWindow,
    SettingWindow,
    ArchiveWindow,
    ShopWindow,
    MailBox,
    RecordBox,
    TopBoardDayBox,
    FriendWindow,
    PVPFastWindow,
    PVPGrandWindow,
    BatteryManager,
    MartWindow,
    BindPhoneWindow,
    EventsWindow,
}

/// <summary>
/// Positions give the values here too, OpenMasterI at 0 and PromoEvents at 44.
/// </summary>
public enum XMLSettingKey
{
    OpenMasterI,
    OpenMasterII,
    GuestLogin,
    GuestCharge,
    WeixinLogin,
    QQLogin,
    FastRegister,
    NormalRegister,
    ShowTopboard,
    ShowSystemBroadcast,
    ShowWorldSpeaker,
    ShowOpenPackage,
    ShowBank,
    IosWeixinPay,
    IosAliPay,
    IosShowAppleStore,
    AppleCodeVersion,
    IosVersion,
    BankCoolDownDuration,
    PublicLoginServerAddress,
    PVETripleBattery,
    PVPTripleBattery,
    PVPGrandTripleBattery,
    ApplyRobotSystem,
    MaxRobotCount,
    AndroidVersion,
    MarketExchange,
    IosMarketExchange,
    AndroidMarketExchange,
    IosBindPhone,
    PublicLoginServerBackupAddress,
    WechatUseHeepay,
    PublicGameServerAddress,
    SettingPvpGrandPrizeMinGunValue,
    SettingPreDiamondCostCoin,
    SettingPvpInfoes,
    SettingIosGoodsIdList,
    SettingLotteryInfoes,
    SettingBatteryUpgradeInfoes,
    SettingBatteryUpgradeInfoesPC,
    UserLevelInfoes,
    DailyDial,
    ScanCode,
    AndroidSDKVersion,
    PromoEvents,
}
