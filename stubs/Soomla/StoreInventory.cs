// Stand-in for the Soomla store (billing service), written from its callers in src/.
// Nothing is charged or granted: every purchase answers as cancelled, every balance starts at 0.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        static Dictionary<string, int> balances = new Dictionary<string, int>();

        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithItemId(itemId);
            if (item == null)
                throw new Exception("no item with id " + itemId);
            if (StoreEvents.OnMarketPurchaseCancelled != null)
                StoreEvents.OnMarketPurchaseCancelled(item);
        }

        public static int GetItemBalance(string itemId)
        {
            int balance;
            if (balances.TryGetValue(itemId, out balance))
                return balance;
            return 0;
        }

        /// <summary>
        /// For tests only: nothing in the game or the stand-in calls this.
        /// </summary>
        public static void SetItemBalanceForTest(string itemId, int balance)
        {
            balances[itemId] = balance;
        }
    }
}
