/*
 * Serializable settings groups; DroidCenter copies their values into every DroidControl it spawns.
 */
using System;
using UnityEngine;

[Serializable]
public class DroidSetting {
	public bool isFixedUUID;
	public string fixedUUID;
	public SceneDetailType joinShipType;
	public float shootDuration;
	public int useGunValue;
}

[Serializable]
public class DroidServer {
	public string loginServer;
	public int loginPlatType;
}
