using UnityEngine;

/// <summary>
/// A market entry bought with the cost item; image is the sprite name.
/// </summary>
[System.Serializable]
public struct MartItemInfo
{
    public string id;
    public int index;
    public string image;
    public string desc;
    public IdWithCount cost;
}
