/*
 * Value types shaped like server replies: bank results, mail, friends and friend requests, skill
 * info, leaderboard rows and owned items. List replies wrap their array in a one-field struct, and
 * bank replies share a code, msg and data envelope. Under a name-based serializer the field names
 * are the keys, so renaming one such as mail_list changes what it reads.
 */
using System;

public struct ServerBankAccountInfo
{
    public int score;
    public int insurescore;
    public int gamescore;
}

public struct ServerBankAccountOperationInfo
{
    public int userid;
    public int score;
    public int insurescore;
    public string errordescribe;
}

/// <summary>
/// The four bank reply structs differ only in data: an operation record here, an int in
/// ServerBankPassStatus, an account summary in ServerBankQueryInfo and a string in
/// ServerBankSimpleResult.
/// </summary>
public struct ServerBankOperationResult
{
    public int code;
    public string msg;
    public ServerBankAccountOperationInfo data;
}

public struct ServerBankPassStatus
{
    public int code;
    public string msg;
    public int data;
}

public struct ServerBankQueryInfo
{
    public int code;
    public string msg;
    public ServerBankAccountInfo data;
}

public struct ServerBankSimpleResult
{
    public int code;
    public string msg;
    public string data;
}

[Serializable]
public struct ServerFriendInfo
{
    public string id;
    public string friendPuid;
    public string friendUserName;
    public int friendVip;
    public int friendAvatar;
}

[Serializable]
public struct ServerFriendsList
{
    public ServerFriendInfo[] friendsList;
}

[Serializable]
public struct ServerMailInfo
{
    public string id;
    public string sendName;
    public string sendUserId;
    public string sendPuid;
    public string recName;
    public string recUserId;
    public string betweenTime;
    /// <summary>
    /// isRead and isGet are ints rather than bools, as are the numeric vip and avatar fields
    /// elsewhere here.
    /// </summary>
    public int isRead;
    public int isGet;
    public string items;
    public int coin;
    public int diamond;
    public string emailTitle;
    public string emailContent;
    public int mailType;
}

public struct ServerMailItemList
{
    public IdWithCount[] items;
}

public struct ServerMailList
{
    public ServerMailInfo[] mail_list;
}

[Serializable]
public struct ServerRequestInfo
{
    public string id;
    public int reqType;
    public string fromPuid;
    public string fromUserName;
    public int fromVip;
    public int fromAvatar;
}

[Serializable]
public struct ServerRequestList
{
    public ServerRequestInfo[] requestList;
}

[Serializable]
public struct ServerSkillInfo
{
    public int ts;
    public int diamond;
    public string itemId;
    public string desc;
}

[Serializable]
public struct ServerSkillInfoList
{
    public ServerSkillInfo[] infos;
}

[Serializable]
public struct ServerTopBoardInfo
{
    public int sort;
    public string nickName;
    public int vip;
    public int value;
    public int avatar_index;
}

[Serializable]
public struct ServerTopBoardInfoList
{
    public ServerTopBoardInfo[] infos;
}

[Serializable]
public struct ServerUserItem
{
    public string propId;
    public string propName;
    public int count;
}

[Serializable]
public struct ServerUserItemList
{
    public ServerUserItem[] item_user;
}
