/*
 * Serializable game parameters that hold only the integer maxGunValue.
 */
using UnityEngine;

[System.Serializable]
public struct GameParamsSetting
{
    public int maxGunValue;
}
