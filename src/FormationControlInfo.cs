/*
 * Serializable formation entry: id, diamond-group flag, fish counts by id and the group controls.
 */
using UnityEngine;

[System.Serializable]
public struct FormationControlInfo
{
    public string id;
    public bool isDiamondGroup;
    public IdWithCount[] fishCount;
    public FishFormationGroupControl[] controlList;
}
