/*
 * Gives the screen's width and height in pixels as one Vector2.
 */
using UnityEngine;

public static class XDeviceInfo
{
    public static Vector2 ScreenSizeScreenCoordinate()
    {
        return XVector2Helper.Create(Screen.width, Screen.height);
    }
}
