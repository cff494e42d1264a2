/*
 * Serializable fish definition: text fields, size category, speed, integer value, icon, prize flag
 * and a prefab reference.
 */
using UnityEngine;

[System.Serializable]
public struct FishInfo {
    public string id;
    public string name;
    public string desc;
    public FishSizeType size;
    public float speed;
    public int value;
    public string icon;
    public bool isPrizeFish;
    public GameObject prefab;
}
