using UnityEngine;

/// <summary>
/// One slot of the daily dial: id names the slot (the dial result is an id), itemId and count are
/// the prize in it.
/// </summary>
[System.Serializable]
public struct DailyDialItemInfo
{
    public string id;
    public string itemId;
    public int count;
}
