/*
 * Callback type that takes the id of a locked fish that was removed.
 */
using UnityEngine;

public delegate void FishManagerOnLockFishRemoved(string fishId);
