/*
 * Serializable lottery entry: id, text, index, pool size and prize counts.
 */
using UnityEngine;

[System.Serializable]
public struct LotteryInfo
{
    public string id;
    public string name;
    public string desc;
    public int index;
    public int poolSize;
    public IdWithCount[] prizeList;
}
