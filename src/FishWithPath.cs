/*
 * Serializable spawn entry: fish id and size, a min and max count, a weight, allowed scenes and
 * path durations.
 */
using UnityEngine;

[System.Serializable]
public struct FishWithPath
{
    public string fishId;
    public int fishSize;
    public int minCount;
    public int maxCount;
    public int weight;

    public SceneDetailType[] sceneList;
    public PathDurationInfo[] pathList;
}
