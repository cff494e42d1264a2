/*
 * Pairs a user with a deactivation callback and checks whether the user's coins cover one shot;
 * init must run before isBulletEnough, which reads user.
 */
using UnityEngine;

public class RobotData
{
	public string id;
	public UserData user;


	private RobotOnActionDelegateWithId _onDeactive;

	public RobotData()
	{
	}

	public void init(UserData _user, RobotOnActionDelegateWithId ondeactive)
	{
		id = _user.userId;
		user = _user;

		_onDeactive = ondeactive;
	}


	public bool isBulletEnough(int sceneRatio)
	{
		// The cost is gun value × battery gun ratio × (2 in rage, else 1) × sceneRatio, and coins
		// must strictly exceed it: 10, 2, rage and 3 give 120, so 121 coins are needed.
		int weaponCost = user.nowGunValue;
		int bulletCost = user.batteryInfo.gunRatio;
		int rage = (user.rage)? 2 : 1;

		return ( user.coin > (weaponCost * bulletCost * rage * sceneRatio) );
	}


	public void onFire()
	{
	}

	private void onDeactive()
	{
		_onDeactive(id);
	}
}
