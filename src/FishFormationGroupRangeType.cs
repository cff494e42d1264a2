using UnityEngine;

/// <summary>
/// Circle is 1 here but 2 in FishGroupType, so never convert between them by number.
/// </summary>
public enum FishFormationGroupRangeType 
{
    SingleLine,
    Circle,
    Cube,

    Cruise,
}

public enum FishGroupType
{
    Line,
    Square,
    Circle,
}
