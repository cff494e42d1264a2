using UnityEngine;

/// <summary>
/// The grand prix panel: the player's score and rank (0 or less is unranked), the date shown, the
/// week's champion, the sign-up fee, today's top names and scores, and whether the event is open.
/// </summary>
[System.Serializable]
public struct PvpGrandQueryInfo
{
    public int selfScore;
    public int selfIndex;
    public int month;
    public int day;
    public string weekChampName;
    public int weekChampScore;
    public int signUpFee;
    public string[] dayNameList;
    public int[] dayScoreList;
    public bool isOpen;
}
