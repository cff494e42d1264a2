using UnityEngine;

/// <summary>
/// One level: index is the level, exp the experience it takes, prize the items given on reaching it.
/// </summary>
[System.Serializable]
public struct LevelUpgradeInfo
{
    public int index;
    public long exp;
    public IdWithCount[] prize;
}
