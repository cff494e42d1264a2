/*
 * Serializable pair that maps a charge tier to its integer RMB value.
 */
using UnityEngine;

[System.Serializable]
public struct ChargeValueBranchSetting
{
    public ChargeValue type;
    public int rmbValue;
}
