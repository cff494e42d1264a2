/*
 * Serializable debug switches for writing a log file, replacing the UDID with newUDID when
 * IsUsingNewUDID is set, watching GC, skipping four kinds of info update, and testing command-line
 * login with the supplied arguments.
 */
using UnityEngine;

[System.Serializable]
public struct GameDebugSetting
{
    public bool		IsWriteLogFile;
	
    public bool		IsUsingNewUDID;
    public string	newUDID;

    public bool IsGCWatchInfo;

    public bool DonotUpdatePvpInfo;
    public bool DonotUpdateLotteryInfo;
    public bool DonotUpdateBatteryUpgradeInfo;
    public bool DonotUpdateUserLevelInfo;

    public bool IsTestCommandLineLogin;
    public string[] commandLineArgs;
}
