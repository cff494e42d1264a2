/*
 * Holds three strings for an Android action: name, param and goods id.
 */
using UnityEngine;

public struct AndroidTransActionInfo
{
    public string name;
    public string param;
    public string goodsId;
}
