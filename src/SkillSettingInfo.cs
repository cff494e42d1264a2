using UnityEngine;

/// <summary>
/// A skill (lock, auto fire, rage). A class: GameCenter keeps the one from GameSetting and the
/// server's price and duration are written into it. duration is in seconds; useAsSwitch skills stay
/// on until cancelled instead of running for duration; needSendToServer skills are asked of the
/// server and use up an item.
/// </summary>
[System.Serializable]
public class SkillSettingInfo
{
    public string id;
    public SkillType type;
    public float duration;
    public int cost;
    public bool needSendToServer;
    public bool useAsSwitch;

    public void SetCost(int newCost)
    {
        cost = newCost;
    }

    public void SetDuration(int newDuration)
    {
        duration = newDuration;
    }
}
