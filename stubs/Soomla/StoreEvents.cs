// Stand-in for the Soomla store (billing service), written from its callers in src/.
// The events the callers subscribe to; only the stand-in raises them.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized;
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action<int> OnUnexpectedStoreError;
        public static Action<bool> OnRestoreTransactionsFinished;
        public static Action OnBillingNotSupported;
        public static Action OnIabServiceStarted;
    }
}
