using UnityEngine;

/// <summary>
/// What a bot client knows of its own account; torpedoCount holds torpedo counts in x, y, z, w.
/// </summary>
[System.Serializable]
public class DroidUserInfo
{
    public int coin;
    public int nowGunValue;
    public Vector4 torpedoCount;
}
