using System;
using UnityEngine;

/// <summary>
/// One gift record: isGiveOut tells a gift sent by this player (userName is the receiver) from one
/// received (userName is the sender). A gift is always one item id with its count.
/// </summary>
[Serializable]
public struct GiveRecorderInfo
{
    public string userName;
    public bool isGiveOut;
    public DateTime sendDate;
    public string itemId;
    public int itemCount;
}
