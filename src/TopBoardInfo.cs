using UnityEngine;

/// <summary>
/// One ranking row: index is the rank from 1, and -1 marks an unranked player.
/// </summary>
[System.Serializable]
public struct TopBoardInfo
{
    public int index;
    public int avatarIndex;
    public string nickName;
    public int vipLevel;
    public long value;

    public TopBoardInfo(ServerTopBoardInfo info)
    {
        index = info.sort;
        avatarIndex = info.avatar_index;
        nickName = info.nickName;
        vipLevel = info.vip;
        value = info.value;
    }
}
