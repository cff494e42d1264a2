/*
 * Range shapes for a formation group: SingleLine, Circle and Cube, then Cruise at 3.
 */
using UnityEngine;

public enum FishFormationGroupRangeType 
{
    SingleLine,
    Circle,
    Cube,

    Cruise,
}
