/*
 * Copy of one touch: phase, finger id, position, movement and time. Every setter is private, so
 * these values are set only by the two constructors.
 */
using UnityEngine;

public struct tk2dUITouch
{
    public const int MOUSE_POINTER_FINGER_ID = 9999;

    public TouchPhase phase { get; private set; }

    public int fingerId { get; private set; }

    public Vector2 position { get; private set; }

    public Vector2 deltaPosition { get; private set; }

    public float deltaTime { get; private set; }

    // Constructor

    public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime)
    {
        phase = _phase;
        fingerId = _fingerId;
        position = _position;
        deltaPosition = _deltaPosition;
        deltaTime = _deltaTime;
    }

    /// <summary>
    /// Copies the five matching values from a UnityEngine Touch.
    /// </summary>
    public tk2dUITouch(Touch touch)
    {
        phase = touch.phase;
        fingerId = touch.fingerId;
        position = touch.position;
        deltaPosition = touch.deltaPosition;
        deltaTime = touch.deltaTime;
    }

    /// <summary>
    /// Joins the five values with commas, for example "Began,0,(10.0, 20.0),(0.0, 0.0),0". The
    /// vectors add commas of their own, so splitting the result on commas does not give five parts.
    /// </summary>
    public override string ToString()
    {
        return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
    }
}
