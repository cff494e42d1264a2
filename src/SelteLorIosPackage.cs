using UnityEngine;

/// <summary>
/// This is the branch settings asset for the SelteLor branch, loaded from
/// Database/SelteLorIosPackage.
/// </summary>
public class SelteLorIosPackage : ScriptableObject
{
    public BranchSetting MainBranchSetting;
}
