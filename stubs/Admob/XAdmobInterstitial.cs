// Stand-in for the ad service wrappers (the maker's XAdmobInterstitial): serves no ad.
// Written from its callers in src/.
using UnityEngine;

public class XAdmobInterstitial
{
    public bool active = false;

    System.Diagnostics.Stopwatch idleWatch = new System.Diagnostics.Stopwatch();

    /// <summary>
    /// Seconds since CallAwake ran or the last ShowAd.
    /// </summary>
    public double idleTime
    {
        get { return idleWatch.Elapsed.TotalSeconds; }
    }

    public void CallAwake(string adUnitId)
    {
        Debug.Log("XAdmobInterstitial : started (stand-in, no ad served)");
        active = true;
        idleWatch.Restart();
    }

    public void Close()
    {
        active = false;
    }

    public void ShowAd()
    {
        Debug.Log("XAdmobInterstitial : ShowAd (stand-in, no ad served)");
        idleWatch.Restart();
    }
}
