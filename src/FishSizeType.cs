/*
 * Fish size categories Small, Middle and Large, numbered 0 to 2.
 */
using UnityEngine;

public enum FishSizeType
{
    Small,
    Middle,
    Large,
}
