/*
 * Pairs a skill type with a count; the constructor sets both.
 */
using UnityEngine;

[System.Serializable]
public struct SkillWithCount
{
    public SkillType type;
    public int count;

    public SkillWithCount(SkillType _type, int _count)
    {
        type = _type;
        count = _count;
    }
}
