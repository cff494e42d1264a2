/*
 * Mostly [Serializable] value types that Unity can store in inspector fields: scene and PVP
 * sign-up descriptions, path and fish formation data, screen bounds, server addresses, feature
 * switches and weapon upgrade steps. Most hold plain values; PathRegisteInfo and
 * SimpleFishFormationInfo also hold SWS.PathManager object references. Being structs, they are
 * copied on assignment, and unset fields take their type's default.
 */
using System;
using UnityEngine;

[Serializable]
public struct PVEMasterBranchSetting
{
    /// <summary>
    /// Tooltip text shows in the Unity inspector when hovering over the field it is attached to.
    /// </summary>
    [Tooltip("激活大师场二倍场")]
    public bool openMasterI;
    [Tooltip("激活大师场三倍场")]
    public bool openMasterII;
}

[Serializable]
public struct PathAssignInfo
{
    public int index;
    public float delay;
}

[Serializable]
public struct PathDurationInfo
{
    public string pathId;
    public float duration;
}

[Serializable]
public struct PathInfo
{
    public string id;
    public PathAssignInfo[] assignList;
}

/// <summary>
/// systemPathId is paired with a whole array of path objects, unlike PathInfo, which pairs an id
/// with index and delay entries.
/// </summary>
[Serializable]
public struct PathRegisteInfo
{
    public string systemPathId;
    public SWS.PathManager[] pathList;
}

[Serializable]
public struct PromoTargetReward
{
    public IdWithCount[] reward;
}

[Serializable]
public struct PvpGameInfo
{
    public string id;
    public string[] time;
    public string rule;
}

[Serializable]
public struct PvpSignUpInfo
{
    public string id;
    public string name;
    public bool isActive;
    public int index;
    public string gameInfoId;
    public SceneDetailType type;
    public int requirePlayer;
    public int requireGunValue;
    public IdWithCount signUpFee;
    public IdWithCount[] rewardList;
    public string[] rewardIndexList;
}

/// <summary>
/// Array elements are struct values: var info = signUpInfoes[i]; info.isActive = true; changes only
/// the copy, whereas signUpInfoes[i].isActive = true changes the element.
/// </summary>
[Serializable]
public struct PvpSignUpInfoList
{
    public PvpSignUpInfo[] signUpInfoes;
    public PvpGameInfo[] gameInfoes;
}

[Serializable]
public struct SceneDetailTypeWithCount
{
    public SceneDetailType type;
    public int count;
}

[Serializable]
public struct SceneInfo
{
    public string id;
    public SceneDetailType type;
    public string name;
    public string desc;
    public string[] normalBackgroundList;
    public string[] formationBackgroundList;
    public int minGunValue;
    public int maxGunValue;
    public int gunRatio;
    public bool fixedGunValue;
    public bool isPvpScene;
}

[Serializable]
public struct ScreenEdge
{
    public float maxForward;
    public float maxBack;
    public float maxLeft;
    public float maxRight;
}

[Serializable]
public struct ServerAddressBranchSetting
{
    public BranchServerType type;
    public string address;
}

[Serializable]
public struct ServerAddressListBranchSetting
{
    public string nowLoginServerAddress;
    public string[] nowLoginServerBackupAddress;
    public string[] nowGameServerAddress;
}

/// <summary>
/// path is an object reference, while count, speed and delay are plain numbers with no range checks
/// here.
/// </summary>
[Serializable]
public struct SimpleFishFormationInfo
{
    public string fishId;
    public SWS.PathManager path;
    public int count;
    public float speed;
    public float delay;
}

/// <summary>
/// An unset instance has every flag false, both counts 0 and applyRobotNameRule at RandomBuyu, the
/// zero member.
/// </summary>
[Serializable]
public struct SystemBranchSetting
{
    [Tooltip("是否允许后台运行")]
    public bool allowRunInBackground;
    [Tooltip("是否显示系统公告")]
    public bool allowSystemBroadcast;
    [Tooltip("是否显示世界发言")]
    public bool allowWorldSpeaker;
    [Tooltip("是否显示鱼雷消息")]
    public bool allowScreenBarrage;
    [Tooltip("世界发言花费")]
    public int worldSpeakerCost;
    [Tooltip("普通场景是否可以使用三管炮")]
    public bool allowPVETripleBattery;
    [Tooltip("竞技场是否可以使用三管炮")]
    public bool allowPVPTripleBattery;
    [Tooltip("大奖赛是否可以使用三管炮")]
    public bool allowPVPGrandTripleBattery;
    [Tooltip("是否生效机器人系统")]
    public bool applyRobotSystem;
    [Tooltip("最大可激活机器人数量")]
    public int maxRobotCount;
    [Tooltip("机器人命名规则")]
    public RobotNameRule applyRobotNameRule;
}

[Serializable]
public struct TopRewardDetailInfo
{
    public int startIndex;
    public int endIndex;
    public IdWithCount reward;
}

public struct UnionGoodsIosGoodsIdList
{
    public string[] list;
}

[Serializable]
public struct UserItem
{
    public string itemId;
    public string name;
    public string desc;
}

[Serializable]
public struct VIPInfo
{
    public string id;
    public int index;
    public string name;
    public int chargeNeed;
    public string[] benefit;
}

[Serializable]
public struct WeaponUpgradeInfo
{
    public int needGunValue;
    public int needDiamond;
    public int resultGunValue;
    public float pvpAddition;
    public int coinPrize;
}

/// <summary>
/// Wraps the upgrade steps in a single named array field.
/// </summary>
[Serializable]
public struct WeaponUpgradeInfoes
{
    public WeaponUpgradeInfo[] weaponUpgradeInfoList;
}
