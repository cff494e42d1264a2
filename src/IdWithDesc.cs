using UnityEngine;

/// <summary>
/// A text keyed by id: display texts, server settings, drop-item sprite names.
/// </summary>
[System.Serializable]
public struct IdWithDesc
{
    public string id;
    public string desc;
}
