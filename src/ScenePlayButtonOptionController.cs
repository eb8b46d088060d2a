/*
 * Shows an options panel by anchoring it at (0, 0) and hides it by moving it 100 screen widths to
 * the left.
 */
using UnityEngine;

public class ScenePlayButtonOptionController : XMonoObject
{
    public void Open()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0f);
    }

    public void Close()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(XDeviceInfo.ScreenSizeScreenCoordinate().x * -100f , 0f);
    }
}
