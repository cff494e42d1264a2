using UnityEngine;

/// <summary>
/// Hits are reported by string ids for fish and bullet, not by object.
/// </summary>
public delegate void BulletOnReportHit(string fishId, string bulletId);
public delegate FishControl[] BulletOnCheckNetFish(Vector3 centerPos, float netSize, FishControl hittedFish);
