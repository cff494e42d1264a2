/*
 * Turns a server friend record into the client's friend entry, copying its id, puid, name, avatar
 * and VIP level field by field.
 */
using UnityEngine;

[System.Serializable]
public struct FriendInfo
{
    public string id;
    public string puid;
    public string userName;
    public int avatarId;
    public int vipLevel;

    public FriendInfo(ServerFriendInfo info)
    {
        id = info.id;
        puid = info.friendPuid;
        userName = info.friendUserName;
        avatarId = info.friendAvatar;
        vipLevel = info.friendVip;
    }
}
