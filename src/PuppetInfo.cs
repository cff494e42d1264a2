using UnityEngine;

/// <summary>
/// One iOS build variant.
/// </summary>
[System.Serializable]
public struct PuppetInfo
{
    public PuppetIdentifier type;
}
