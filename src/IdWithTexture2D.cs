/*
 * Serializable pair of a string id and a Texture2D reference.
 */
using UnityEngine;

[System.Serializable]
public struct IdWithTexture2D
{
    public string id;
    public Texture2D texture;
}
