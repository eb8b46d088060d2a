// Stand-in for the Soomla store (billing service), written from its callers in src/.
// Holds the goods given to SoomlaStore.Initialize.
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreInfo
    {
        static List<PurchasableVirtualItem> items = new List<PurchasableVirtualItem>();

        internal static void SetStoreAssets(IStoreAssets storeAssets)
        {
            items.Clear();
            foreach (VirtualGood good in storeAssets.GetGoods())
                items.Add(good);
        }

        public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
        {
            foreach (PurchasableVirtualItem item in items)
            {
                PurchaseWithMarket market = item.PurchaseType as PurchaseWithMarket;
                if (market != null && market.MarketItem.ProductId == productId)
                    return item;
            }
            // An unknown product id gives null here, where Soomla's StoreInfo throws
            // VirtualItemNotFoundException.
            return null;
        }

        internal static PurchasableVirtualItem GetPurchasableItemWithItemId(string itemId)
        {
            foreach (PurchasableVirtualItem item in items)
            {
                if (item.ItemId == itemId)
                    return item;
            }
            return null;
        }
    }
}
