using UnityEngine;

/// <summary>
/// One finger: where it began, where it is now, and what it did this frame.
/// </summary>
public class XInputUnitNew
{
    public enum State
    {
        Began,
        Moved,
        Stationary,
        Released,
        Canceled
    }

    public int fingerId;
    public Vector2 beginPosition;
    public Vector2 currentPosition;
    public State state;
}
