using UnityEngine;

/// <summary>
/// Ranking rewards, one entry per rank span.
/// </summary>
[System.Serializable]
public struct TopRewardInfo
{
    public TopRewardDetailInfo[] rewardList;

    /// <summary>
    /// The reward of the first span holding the rank; a rank outside every span (e.g. -1,
    /// unranked) gives a default IdWithCount with a null id.
    /// </summary>
    public IdWithCount getRewardInfo(int index)
    {
        if (rewardList != null)
        {
            foreach (TopRewardDetailInfo info in rewardList)
            {
                if (index >= info.startIndex && index <= info.endIndex)
                {
                    return info.reward;
                }
            }
        }
        return new IdWithCount();
    }
}
