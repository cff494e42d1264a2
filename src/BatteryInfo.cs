using UnityEngine;

/// <summary>
/// One battery (cannon) the user can own. index 1 is the triple gun; gunRatio multiplies the cost
/// of each shot. weaponSettings map gun value ranges to the gun model shown.
/// </summary>
[System.Serializable]
public struct BatteryInfo
{
    public string id;
    public int index;
    public int buyValue;
    public int gunRatio;
    public BatteyWeaponSetting[] weaponSettings;

    /// <summary>
    /// The weapon of the first range holding gunValue (both ends included). A value outside every
    /// range gives null, which GameDatabase.GetWeaponInfo turns into the first weapon.
    /// </summary>
    public string GetWeaponInfoId(int gunValue)
    {
        if (weaponSettings != null)
        {
            foreach (BatteyWeaponSetting setting in weaponSettings)
            {
                if (gunValue >= setting.minGunValue && gunValue <= setting.maxGunValue)
                {
                    return setting.weaponId;
                }
            }
        }
        return null;
    }
}
