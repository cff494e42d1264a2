using UnityEngine;

/// <summary>
/// This is the branch settings asset for the Torteza branch, loaded from Database/T5126PCPackage.
/// </summary>
public class T5126PCPackage : ScriptableObject
{
    public BranchSetting MainBranchSetting;
}
