/*
 * Serializable login kinds for a branch; Normal is 0 and so the default.
 */
using UnityEngine;

[System.Serializable]
public enum BranchLoginType
{
    Normal,
    Visitor,
    Wechat,
    QQ,
    PhoneCode,
}
