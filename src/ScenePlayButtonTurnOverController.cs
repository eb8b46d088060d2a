/*
 * Places the turn-over button: every frame its height is set above the ad banner, while Open and
 * Close move it on screen or far off to the left, keeping its height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenePlayButtonTurnOverController : XMonoObject
{
    bool admobSizeApplied;
    RectTransform rectTransform;

    public ScenePlayButtonTurnOverController()
    {

    }

    protected override void OnAwake()
    {
        base.OnAwake();

        rectTransform = GetComponent<RectTransform>();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Y is 1.2 times the banner height, so a banner 50 units tall puts the button at 60.
        rectTransform.anchoredPosition = XVector2Helper.Create(rectTransform.anchoredPosition.x, XSingleton<XAdmobBanner>.Instance.BannerSizeHeight(rectTransform) * 1.2f);
    }
    
    public void Open()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0.0f, rectTransform.anchoredPosition.y);
    }

    public void Close()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(XDeviceInfo.ScreenSizeScreenCoordinate().x * -100.0f, rectTransform.anchoredPosition.y);
    }
}
