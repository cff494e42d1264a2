using UnityEngine;

/// <summary>
/// FishOnLockDeleagate takes the user id first, then the fish id.
/// </summary>
public delegate void FishOnOffScreen(string fishId);
public delegate void FishOnRemoveDelegate(string id);
public delegate bool FishOnCheckLocked(string fishId);
public delegate void FishOnLockDeleagate(string userId, string id);
public delegate bool FishOnCheckOffScreen(Vector3 pos);
