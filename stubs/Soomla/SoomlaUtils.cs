// Stand-in for the Soomla store (billing service), written from its callers in src/.
using UnityEngine;

namespace Soomla.Store
{
    public static class SoomlaUtils
    {
        public static void LogError(string tag, string message)
        {
            Debug.Log("ERROR " + tag + " : " + message);
        }
    }
}
