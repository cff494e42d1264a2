using UnityEngine;

/// <summary>
/// One gun model. A class, so BatteryControl can tell by reference whether the gun changed.
/// fireRate is shots per second; firePos is the muzzle tip's height in the gun's own space.
/// </summary>
[System.Serializable]
public class WeaponInfo
{
    public string id;
    public GameObject prefab;
    public Vector3 startPos;
    public Transform bullet;
    public Transform rageBullet;
    public float firePos;
    public AudioClip fireSound;
    public float speed;
    public float netSize;
    public float fireRate;
}
