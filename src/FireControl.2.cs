using UnityEngine;

/// <summary>
/// Bullet is the default ammo. The position delegates below share one signature yet are distinct,
/// non-convertible types.
/// </summary>
public enum FireAmmoType
{
    Bullet,
    Torpedo,
}

// 开火委托
public delegate void FireControlOnFireDelegate(Vector3 pos);

// 定炮管委托
public delegate void FireControlOnRatateDelegate(Vector3 pos);

// 发射鱼雷委托
public delegate void FireControlOnFireTorpedoDelegate(Vector3 pos);

// 锁定鱼
public delegate void FireControlOnLockDelegate(string fishId);
