/*
 * Serializable currency settings: a unit name and an integer preRmbCount.
 */
using UnityEngine;

[System.Serializable]
public struct CurrencyBranchSetting
{
    public string unitName;
    public int preRmbCount;
}
