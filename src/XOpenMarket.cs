using UnityEngine;

public static class XOpenMarket
{
    /// <summary>
    /// Opens the store page of the given package.
    /// </summary>
    public static void OpenAppPage(string packageName)
    {
        Application.OpenURL("market://details?id=" + packageName);
    }
}
