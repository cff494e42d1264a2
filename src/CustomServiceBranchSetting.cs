using UnityEngine;

/// <summary>
/// Phone and QQ numbers are text, keeping leading zeros and separators intact.
/// </summary>
[System.Serializable]
public struct CustomServiceBranchSetting
{
    public string webSite;
    public string phone400;
    public string qqNumber;

    public string copyright;
    public string companyName;
}
