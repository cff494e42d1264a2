/*
 * Serializable pair of a string id and a Texture reference.
 */
using UnityEngine;

[System.Serializable]
public struct IdWithTexture
{
    public string id;
    public Texture texture;
}
