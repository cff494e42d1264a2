using UnityEngine;

/// <summary>
/// An item id with a count. A struct, so a default instance (id null, count 0) is always at hand.
/// </summary>
[System.Serializable]
public struct IdWithCount
{
    public string id;
    public int count;

    public IdWithCount(string _id, int _count)
    {
        id = _id;
        count = _count;
    }

    /// <summary>
    /// The item's name and count, e.g. "金币x100", in the "x" form the shop labels use; an item
    /// the database does not name shows its id.
    /// </summary>
    public string GetDesc()
    {
        string name = GameCenter.GD.GetItemInfo(id).name;
        return (string.IsNullOrEmpty(name) ? id : name) + "x" + count.ToString();
    }
}
