/*
 * Serializable flags for WeChat, Ali and iOS charging support on iOS.
 */
using UnityEngine;

[System.Serializable]
public struct ChargeSupportIosBranchSetting
{
    public bool supportWechat;
    public bool supportAli;
    public bool supportIos;
}
