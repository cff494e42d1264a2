using UnityEngine;

/// <summary>
/// A friend request received from another player.
/// </summary>
[System.Serializable]
public struct RequestInfo
{
    public string id;
    public string puid;
    public string userName;
    public int avatarId;
    public int vipLevel;

    public RequestInfo(ServerRequestInfo info)
    {
        id = info.id;
        puid = info.fromPuid;
        userName = info.fromUserName;
        avatarId = info.fromAvatar;
        vipLevel = info.fromVip;
    }
}
