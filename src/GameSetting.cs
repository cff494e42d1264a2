/*
 * Holds project-wide settings as a ScriptableObject asset, including a table that links
 * command-line argument names to CommandLineArgsKey values. Lookups scan their arrays and stop at
 * the first match. GetCommandLineArgKey splits an argument at its first equals sign and resolves
 * the name part through GetCommandLineArgsValueKey.
 */
using UnityEngine;

public class GameSetting : ScriptableObject
{
    /// <summary>
    /// GameDatabase.GetWeaponGunValueList appends GameParams.maxGunValue as the last gun value.
    /// </summary>
    public GameParamsSetting GameParams;

    public ScreenEdge screenEdge;

    public int ScreenWidth;

    public int ScreenHeight;

    public string LocalStorageMD5Key;

    public float RaycastDistance;

    public SkillSettingInfo[] SkillSettings;

    public int BatteryFireRate;

    public int MessageProtectTimeInSecond;

    public int UserMaxBulletCount;

    public IdWithCount[] MessageProtectTimeList;

    public int BankCoolDownDuration;

    public int BulletIdMaxNumber;

    public int LoginMaxRetryCount;

    public int SocketMaxRetryCount;

    public string[] TripleBulletIdSuffix;

    public string RobotBulletIdPrefix;

    public string[] CheckInternetConnectionUrlList;

    public CommandLineArgsKeyValue[] commandLineArgsKeyValueList;

    public GameDebugSetting DebugSetting;

    /// <summary>
    /// Returns the first skill with this id, or null when none matches. The SkillType overload
    /// works the same way.
    /// </summary>
    public SkillSettingInfo GetSkillInfo(string skillId)
    {
        SkillSettingInfo _skillInfo = null;

        foreach(var item in SkillSettings)
        {
            if(item.id == skillId)
            {
                _skillInfo = item;
                break;
            }
        }

        return _skillInfo;
    }

    public SkillSettingInfo GetSkillInfo(SkillType type)
    {
        SkillSettingInfo _skillInfo = null;
        
        foreach(var item in SkillSettings)
        {
            if (item.type == type)
            {
                _skillInfo = item;
                break;
            }
        }
        
        return _skillInfo;
    }

    public string GetCommandLineArgsKeyValue(CommandLineArgsKey key)
    {
        string _value = null;

        foreach(CommandLineArgsKeyValue element in commandLineArgsKeyValueList)
        {
            if(element.key == key)
            {
                _value = element.value;
                break;
            }
        }

        return _value;
    }

    /// <summary>
    /// Looks up a key from an argument name. Returns false and leaves key as UnNamed when no entry
    /// has that name.
    /// </summary>
    public bool GetCommandLineArgsValueKey(string value, out CommandLineArgsKey key)
    {
        key = CommandLineArgsKey.UnNamed;
        
        bool _isValidKey = false;

        foreach(CommandLineArgsKeyValue element in commandLineArgsKeyValueList)
        {
            if (element.value == value)
            {
                key = element.key;
                _isValidKey = true;
                break;
            }
        }

        return _isValidKey;
    }

    /// <summary>
    /// Splits at the first '=': for "mode=3" it looks up "mode" as the name and hands back "3"
    /// through value. An unknown name still yields the text after '=', with key UnNamed.
    /// </summary>
    public CommandLineArgsKey GetCommandLineArgKey(string CommandLineArg, out string value)
    {
        value = CommandLineArg;

        CommandLineArgsKey _key = CommandLineArgsKey.UnNamed;

        int _index = CommandLineArg.IndexOf("=");

        // Without an '=' the whole argument comes back as value and the key stays UnNamed.
        if(_index >= 0)
        {
            string _arg = CommandLineArg.Substring(0, _index);
            GetCommandLineArgsValueKey(_arg, out _key);
            value = CommandLineArg.Substring(_index + 1);
        }

        return _key;
    }
}

[System.Serializable]
public struct CommandLineArgsKeyValue
{
    public CommandLineArgsKey key;
    public string value;

    public CommandLineArgsKeyValue(CommandLineArgsKey _key, string _value)
    {
        key = _key;
        value = _value;
    }
}
