using UnityEngine;

/// <summary>
/// The UI lies on a screen-space overlay canvas, where world and screen positions are the same.
/// </summary>
public static class XScreenCoordinate2D
{
    public static Vector2 WorldToScreenCoordinatePosition(Vector2 worldPosition)
    {
        return worldPosition;
    }

    public static Vector2 ScreenToWorldCoordinatePosition(Vector2 screenPosition)
    {
        return screenPosition;
    }
}
