/*
 * Pairs a torpedo type with a count; the constructor sets both.
 */
using UnityEngine;

[System.Serializable]
public struct TorpedoWithCount
{
    public TorpedoType type;
    public int count;

    public TorpedoWithCount(TorpedoType _type, int _count)
    {
        type = _type;
        count = _count;
    }
}
