/*
 * Two serializable enums without explicit values, so OriginalVersion and Normal are 0, and
 * inserting a member renumbers every member after it.
 */
using UnityEngine;

[System.Serializable]
public enum ForkIdentifier
{
    OriginalVersion,
    BaiduVersion,
    QQVersion,
    U360Version,
    XiaoMiVersion,
    AliGameVersion,
    LenovoVersion,
    HuaWeiVersion,
    OppoVersion,
    VivoVersion,
}

/// <summary>
/// Lobby escape handling; Normal, at 0, is what an unset field holds.
/// </summary>
[System.Serializable]
public enum ForkOnLobbyEscape
{
    Normal,
    DoNothing,
    CallSdkQuit,
}
