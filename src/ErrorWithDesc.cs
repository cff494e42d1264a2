/*
 * Pairs a server error code with the text to show for it.
 */
using UnityEngine;

[System.Serializable]
public struct ErrorWithDesc
{
    public ErrorDefine error;
    public string desc;
}
