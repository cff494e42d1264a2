using UnityEngine;

/// <summary>
/// JSON wrapper for the stored logins, {"list":[...]}.
/// </summary>
[System.Serializable]
public class LocalAuthInfoList
{
    public LocalAuthInfo[] list;
}
