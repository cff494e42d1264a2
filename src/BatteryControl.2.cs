using UnityEngine;

/// <summary>
/// Both return success and, as out parameters require, assign their value on every path.
/// </summary>
public delegate bool BatteryOnChangeGunValueDelegate(bool isPlus, out int newGunValue);
public delegate bool BatteryOnCheckLockFish(int registedIndex, out FishControl fish);

[System.Serializable]
public struct BatteyWeaponSetting
{
    public int minGunValue;
    public int maxGunValue;
    public string weaponId;
}
