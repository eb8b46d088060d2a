// Stand-in for the ad service wrappers (the maker's XAdmobBanner): serves no ad.
// Written from its callers in src/.
using UnityEngine;

public class XAdmobBanner
{
    public bool active = false;

    public void CallAwake(string adUnitId)
    {
        Debug.Log("XAdmobBanner : started (stand-in, no ad served)");
        active = true;
    }

    public void Close()
    {
        active = false;
    }

    /// <summary>
    /// No banner is shown, so it takes no room.
    /// </summary>
    public float BannerSizeHeight(RectTransform rectTransform)
    {
        return 0f;
    }
}
