using UnityEngine;

/// <summary>
/// How a fish type dies when the client decides (robot shots): deadRate is the chance per hit,
/// the coin ratio is drawn from minCoinRatio to maxCoinRatio, and a diamond fish drops
/// diamondCount diamonds.
/// </summary>
[System.Serializable]
public struct FishDeadInfo
{
    public string fishId;
    public float deadRate;
    public int minCoinRatio;
    public int maxCoinRatio;
    public int diamondCount;

    /// <summary>
    /// Both ends included; with min 20 and max 40 any ratio from 20 to 40.
    /// </summary>
    public int GetCoinRatio()
    {
        return Random.Range(minCoinRatio, maxCoinRatio + 1);
    }
}
