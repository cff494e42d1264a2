using UnityEngine;

/// <summary>
/// When the first-charge window was last shown to one game account (id is the gameid).
/// </summary>
[System.Serializable]
public struct FirstChargeLocalInfo
{
    public string id;
    public string lastDate;
}
