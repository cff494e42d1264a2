using UnityEngine;

/// <summary>
/// The effect played where a torpedo of this level lands.
/// </summary>
[System.Serializable]
public class TorpedoInfo
{
    public TorpedoType type;
    public Transform prefab;
}
