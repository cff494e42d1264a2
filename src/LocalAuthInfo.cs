using System;
using UnityEngine;

/// <summary>
/// A stored third-party login: authType is the LoginPlatType as int, expire the local time until
/// which the access token is valid, written with DateTime.ToString.
/// </summary>
[Serializable]
public class LocalAuthInfo
{
    public int authType;
    public string userOpenId;
    public string accessTonken;
    public string expire;
    public string userNickName;

    public LocalAuthInfo()
    {
    }

    public LocalAuthInfo(int _authType, string _userOpenId, string _accessTonken, string _expire, string _userNickName)
    {
        authType = _authType;
        userOpenId = _userOpenId;
        accessTonken = _accessTonken;
        expire = _expire;
        userNickName = _userNickName;
    }

    /// <summary>
    /// True once the expiry time has passed; an expiry that cannot be read counts as passed, so the
    /// login is asked for again.
    /// </summary>
    public bool IsOverExpire()
    {
        DateTime validUntil;
        if (!DateTime.TryParse(expire, out validUntil))
        {
            return true;
        }
        return DateTime.Now > validUntil;
    }
}
