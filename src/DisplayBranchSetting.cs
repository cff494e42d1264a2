/*
 * Serializable display setting that holds only the login image id as a string.
 */
using UnityEngine;

[System.Serializable]
public struct DisplayBranchSetting
{
    [Tooltip("登陆图片ID，修改需保证已添加过记录")]
    public string loginImageId;
}
