using UnityEngine;

/// <summary>
/// This is the branch settings asset for the Sollaren branch, loaded from
/// Database/SollaRenPCPackage.
/// </summary>
public class SollaRenPCPackage : ScriptableObject
{
    public BranchSetting MainBranchSetting;
}
