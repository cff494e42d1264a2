using UnityEngine;

/// <summary>
/// The top level; past it, when isOpenBones is set, experience keeps filling a bonus bar up to
/// bounsMaxExp.
/// </summary>
[System.Serializable]
public struct LevelMaxDefineInfo
{
    public int maxLevel;
    public bool isOpenBones;
    public long bounsMaxExp;
}
