/// <summary>
/// Holds a user name and pass with a store-info flag; the one-argument updateInfo changes only the
/// flag.
/// </summary>
public class StorageUserInfo
{
	public string userName, userPass;
	public bool isStoreUserInfo;

	public StorageUserInfo()
	{
	}

	public void updateInfo(string name, string pass, bool storeInfo)
	{
		userName = name;
		userPass = pass;
		isStoreUserInfo = storeInfo;
	}

	public void updateInfo(bool storeInfo)
	{
		isStoreUserInfo = storeInfo;
	}

	public bool isHaveStoreUserInfo()
	{
		return isStoreUserInfo;
	}
}
