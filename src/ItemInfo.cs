/*
 * Serializable item definition with buy and sale values, an icon and an integer index.
 */
using UnityEngine;

[System.Serializable]
public struct ItemInfo
{
    public string id;
    public string name;
    public string desc;
    public int buyValue;
    public int saleValue;
    public string icon;
    public int index;
}
