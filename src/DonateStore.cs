/*
 * Defines the store catalog of six lifetime donation goods, one for each fixed product id, and
 * helpers that read their balances from StoreInventory. A DonateStore instance is passed to
 * SoomlaStore.Initialize. DonateStoreHelper answers whether ads should run and which donate
 * buttons stay enabled.
 */
using Soomla.Store;

public static class DonateStoreHelper
{
    /// <summary>
    /// An item counts as bought when its inventory balance is above zero.
    /// </summary>
    public static bool Purchased(string itemIdentifier)
    {
        return StoreInventory.GetItemBalance(itemIdentifier) > 0;
    }

    public static bool Purchased()
    {
        // Short-circuits at the first owned item: true if any of the six donations has a positive
        // balance, false only when all are zero.
        if (StoreInventory.GetItemBalance(DonateStore.DONATE01_ITEM_ID) > 0 ||
            StoreInventory.GetItemBalance(DonateStore.DONATE02_ITEM_ID) > 0 ||
            StoreInventory.GetItemBalance(DonateStore.DONATE03_ITEM_ID) > 0 ||
            StoreInventory.GetItemBalance(DonateStore.DONATE04_ITEM_ID) > 0 ||
            StoreInventory.GetItemBalance(DonateStore.DONATE05_ITEM_ID) > 0 ||
            StoreInventory.GetItemBalance(DonateStore.DONATE10_ITEM_ID) > 0)
        {
            return true;
        }
        return false;
    }
}

public class DonateStore : IStoreAssets
{

    /// <summary>
    /// Each id serves as both the virtual item id and the market product id, which is how
    /// StoreInfo.GetPurchasableItemWithProductId finds the good.
    /// </summary>
    public const string DONATE01_ITEM_ID = "com.weltara.wargeneration2.donation01";
    public const string DONATE02_ITEM_ID = "com.weltara.wargeneration2.donation02";
    public const string DONATE03_ITEM_ID = "com.weltara.wargeneration2.donation03";
    public const string DONATE04_ITEM_ID = "com.weltara.wargeneration2.donation04";
    public const string DONATE05_ITEM_ID = "com.weltara.wargeneration2.donation05";
    public const string DONATE10_ITEM_ID = "com.weltara.wargeneration2.donation10";




    /// <summary>
    /// LifetimeVG makes each donation a good that is bought once and kept. The 1 given to
    /// PurchaseWithMarket is a default price; the buttons show the market's localized price
    /// instead.
    /// </summary>
    public static VirtualGood DONATE1 = new LifetimeVG(
       "Donate 1$",   // name
       "Donate 1$ and ad-free",// description
       DONATE01_ITEM_ID,  // item id
       new PurchaseWithMarket(DONATE01_ITEM_ID, 1));

    public static VirtualGood DONATE2 = new LifetimeVG(
       "Donate 2$",   // name
       "Donate 2$ and ad-free",// description
       DONATE02_ITEM_ID,  // item id
       new PurchaseWithMarket(DONATE02_ITEM_ID, 2));

    public static VirtualGood DONATE3 = new LifetimeVG(
       "Donate 3$",   // name
       "Donate 3$ and ad-free",// description
       DONATE03_ITEM_ID,  // item id
       new PurchaseWithMarket(DONATE03_ITEM_ID, 3));

    public static VirtualGood DONATE4 = new LifetimeVG(
       "Donate 4$",   // name
       "Donate 4$ and ad-free",// description
       DONATE04_ITEM_ID,  // item id
       new PurchaseWithMarket(DONATE04_ITEM_ID, 4));

    public static VirtualGood DONATE5 = new LifetimeVG(
       "Donate 5$",   // name
       "Donate 5$ and ad-free",// description
       DONATE05_ITEM_ID,  // item id
       new PurchaseWithMarket(DONATE05_ITEM_ID, 5));

    public static VirtualGood DONATE10 = new LifetimeVG(
       "Donate 10$",   // name
       "Donate 10$ and ad-free",// description
       DONATE10_ITEM_ID,  // item id
       new PurchaseWithMarket(DONATE10_ITEM_ID, 10));



    public int GetVersion()
    {
        return 0;
    }

    /// <summary>
    /// The catalog holds goods only, so currencies, currency packs and categories come back as
    /// empty arrays rather than null.
    /// </summary>
    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { };
    }

    public VirtualGood[] GetGoods()
    {
        return new VirtualGood[] { DONATE1, DONATE2, DONATE3, DONATE4, DONATE5, DONATE10 };
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[] {};
    }

    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[] { };
    }
}
