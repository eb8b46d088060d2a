// Stand-in for the Soomla store (billing service), written from its callers in src/
// (DonateController, DonateStore). It never charges: every purchase answers unpaid.
using UnityEngine;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        public static bool Initialized = false;

        /// <summary>
        /// Keeps the store's goods so StoreInfo finds them, then reports the store ready.
        /// </summary>
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.SetStoreAssets(storeAssets);
            Initialized = true;
            Debug.Log("SoomlaStore : initialized (stand-in, unpaid)");
            if (StoreEvents.OnSoomlaStoreInitialized != null)
                StoreEvents.OnSoomlaStoreInitialized();
        }

        /// <summary>
        /// Reports the billing service started at once, so the buttons show their prices.
        /// </summary>
        public static void StartIabServiceInBg()
        {
            if (StoreEvents.OnIabServiceStarted != null)
                StoreEvents.OnIabServiceStarted();
        }

        public static void StopIabServiceInBg()
        {
            // Nothing runs in the background in the stand-in, so there is nothing to stop.
        }

        /// <summary>
        /// Nothing was ever bought, so the restore finishes at once with nothing to restore.
        /// </summary>
        public static void RestoreTransactions()
        {
            if (StoreEvents.OnRestoreTransactionsFinished != null)
                StoreEvents.OnRestoreTransactionsFinished(true);
        }
    }
}
