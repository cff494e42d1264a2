/*
 * Serializable pairing of a branch login kind with its login platform.
 */
using UnityEngine;

[System.Serializable]
public struct LoginPlatTypeBranchSetting
{
    public BranchLoginType type;
    public LoginPlatType platType;
}
