/// <summary>
/// Serializable set of four notification flags, each false until set.
/// </summary>
[System.Serializable]
public class UserNotifySign
{
	public bool notifyNewMail;
	public bool notifyHasTorpedo;
	public bool notifyBatteryUpgrade;

	public bool notifyEventIsReady;
}
