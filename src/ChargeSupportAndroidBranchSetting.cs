/*
 * Serializable flags for whether WeChat and Ali charging are supported on Android.
 */
using UnityEngine;

[System.Serializable]
public struct ChargeSupportAndroidBranchSetting
{
    public bool supportWechat;
    public bool supportAli;
}
