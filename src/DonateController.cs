/*
 * Drives a donation panel on top of the Soomla store. It registers store event handlers and
 * initializes the store once per process. It shows or hides the panel by moving its RectTransform
 * on or off screen, and starts the in-app billing service when the panel opens. Each frame it
 * waits for the store to report initialized, then turns on banner and interstitial ads only if no
 * donation item has a positive balance; once billing has started it restores transactions a single
 * time. Button clicks record which button was pressed and request a purchase, and store callbacks
 * clear the pending-request flag and disable the bought item's button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Soomla.Store;

public class DonateController : XMonoObject
{
    /// <summary>
    /// Static so the event subscriptions and SoomlaStore.Initialize run only once per process, even
    /// if another controller instance is created later, for example after a scene reload.
    /// </summary>
    public static bool InitializedSoomla = false;
    /// <summary>
    /// Static, but reset in every OnAwake, so each new controller performs its own
    /// RestoreTransactions once billing starts.
    /// </summary>
    public static bool refreshedInventory = false;

    /// <summary>
    /// Last awakened instance; the main menu opens the panel through it.
    /// </summary>
    public static DonateController Current = null;

    /// <summary>
    /// True from BuyItem until a purchase, cancel, store error or billing-not-supported callback
    /// clears it; while it is set, further donate clicks are ignored.
    /// </summary>
    bool onRequest;
    /// <summary>
    /// Product id of the pending purchase, used only in the success log.
    /// </summary>
    string buyID;

    bool opened;

    /// <summary>
    /// Set once the ads decision has been made, so the ad check in OnUpdate runs a single time per
    /// controller.
    /// </summary>
    bool checkedPurchasedItem;
    /// <summary>
    /// Set by OnIabServiceStarted; gates the one-time transaction restore in OnUpdate.
    /// </summary>
    bool iabStarted;

    /// <summary>
    /// Name of the GameObject whose button OnMarketPurchase disables, looked up with
    /// GameObject.Find.
    /// </summary>
    string selectedBuyButton;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        opened = false;
        checkedPurchasedItem = false;
        refreshedInventory = false;

        iabStarted = false;
    }

    protected override void OnStart()
    {
        base.OnStart();
        opened = false;
        // Parks the panel far off screen at (-10000, -10000) instead of deactivating it, so the
        // component stays active while hidden.
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(-10000f);


        // Runs after OnAwake has set Current; the static guard inside makes any later controller
        // skip initialization.
        InitializeSoomla();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();


        // Polls every frame because the store reports initialized at some later point; the flag
        // stops the check once the ad state is settled.
        if (!checkedPurchasedItem)
        {
            if (SoomlaStore.Initialized)
            {
                checkedPurchasedItem = true;
                // The no-argument Purchased checks all six donation items, so owning any one of
                // them suppresses ads.
                if (DonateStoreHelper.Purchased() == false)
                {
                    Debug.Log("DonateStore : not donated, show ads");
                    XSingleton<XAdmobBanner>.Instance.CallAwake("ADMOB_BANNER_AD_UNIT_ID");
                    XSingleton<XAdmobInterstitial>.Instance.CallAwake("ADMOB_INTERSTITIAL_AD_UNIT_ID");
                }
                else
                {
                    Debug.Log("DonateStore : donated, no ads");
                }
            }
        }



        if (iabStarted)
        {
            // The flag is set right after the call, so the restore runs once per controller even
            // if billing is started again on a later Open.
            if (refreshedInventory == false)
            {
                Debug.Log("DonateStore : RestoreTransactions");
                SoomlaStore.RestoreTransactions();
                refreshedInventory = true;
            }
        }
    }

    protected override void OnRelease()
    {
        base.OnRelease();
        // Stops the billing service on release whether or not the panel is open.
        SoomlaStore.StopIabServiceInBg();
    }

    public void Open()
    {
        opened = true;
        // Before the store has been initialized, Open only shows the panel and starts no billing
        // service.
        if (InitializedSoomla)
        {
            SoomlaStore.StartIabServiceInBg();
        }
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0f);   
    }

    public void Close()
    {
        // The opened flag means a second Close, or a Close before any Open, issues no stop call.
        if (opened)
        {
            SoomlaStore.StopIabServiceInBg();
        }
        opened = false;
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(-10000f);
    }

    void InitializeSoomla()
    {
        // The subscribed handlers belong to the instance that first runs this; because the guard
        // is static, later instances never subscribe their own.
        if (DonateController.InitializedSoomla == false)
        {
            StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
            StoreEvents.OnMarketPurchase += OnMarketPurchase;
            StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
            StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
            StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
            StoreEvents.OnBillingNotSupported += OnBillingNotSupported;
            StoreEvents.OnIabServiceStarted += OnIabServiceStarted;

            // Hands the six donation goods defined by DonateStore to the store as its catalog.
            SoomlaStore.Initialize(new DonateStore());
            DonateController.InitializedSoomla = true;
        }
    }

    private void ChangeDonateButtonTextWithLocalPrice(Text text, string price)
    {
        // Produces "Donate  " followed by the market's localized price string, with two spaces
        // between them.
        text.text = "Donate  " + price;
    }

    public void OnRestoreTransactionsFinished(bool success)
    {
        
        Debug.Log("Donate , OnRestoreTransactionsFinished : " + success + " admob : " + XSingleton<XAdmobBanner>.Instance.active.ToString()
            + " purchased : " + DonateStoreHelper.Purchased().ToString());
        // A failed restore leaves ads as they are; a successful one closes both ad types if any
        // donation item now has a positive balance.
        if (success == true)
        {
            if (DonateStoreHelper.Purchased())
            {
                Debug.Log("OnRestoreTransactionsFinished , purchased, close admob");
                XSingleton<XAdmobBanner>.Instance.Close();
                XSingleton<XAdmobInterstitial>.Instance.Close();
            }
            else
            {
                Debug.Log("OnRestoreTransactionsFinished , not purchased");
            }
        }
    }

    /// <summary>
    /// Fills each of the six buttons, found by name as Button1 to Button5 and Button10, with the
    /// market price of its product. Buttons whose item is already owned are disabled, so each
    /// lifetime donation can be clicked only until it is bought.
    /// </summary>
    private void RefreshDonateButtons()
    {
        var item1 = StoreInfo.GetPurchasableItemWithProductId(DonateStore.DONATE01_ITEM_ID);

        ChangeDonateButtonTextWithLocalPrice(GameObject.Find("Button1").GetComponentInChildren<Text>(),
            (item1.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency);
        if (DonateStoreHelper.Purchased(DonateStore.DONATE01_ITEM_ID))
            GameObject.Find("Button1").GetComponent<Button>().interactable = false;

        var item2 = StoreInfo.GetPurchasableItemWithProductId(DonateStore.DONATE02_ITEM_ID);
        ChangeDonateButtonTextWithLocalPrice(GameObject.Find("Button2").GetComponentInChildren<Text>(),
            (item2.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency);
        if (DonateStoreHelper.Purchased(DonateStore.DONATE02_ITEM_ID))
            GameObject.Find("Button2").GetComponent<Button>().interactable = false;

        var item3 = StoreInfo.GetPurchasableItemWithProductId(DonateStore.DONATE03_ITEM_ID);
        ChangeDonateButtonTextWithLocalPrice(GameObject.Find("Button3").GetComponentInChildren<Text>(),
            (item3.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency);
        if (DonateStoreHelper.Purchased(DonateStore.DONATE03_ITEM_ID))
            GameObject.Find("Button3").GetComponent<Button>().interactable = false;

        var item4 = StoreInfo.GetPurchasableItemWithProductId(DonateStore.DONATE04_ITEM_ID);
        ChangeDonateButtonTextWithLocalPrice(GameObject.Find("Button4").GetComponentInChildren<Text>(),
            (item4.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency);
        if (DonateStoreHelper.Purchased(DonateStore.DONATE04_ITEM_ID))
            GameObject.Find("Button4").GetComponent<Button>().interactable = false;

        var item5 = StoreInfo.GetPurchasableItemWithProductId(DonateStore.DONATE05_ITEM_ID);
        ChangeDonateButtonTextWithLocalPrice(GameObject.Find("Button5").GetComponentInChildren<Text>(),
            (item5.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency);
        if (DonateStoreHelper.Purchased(DonateStore.DONATE05_ITEM_ID))
            GameObject.Find("Button5").GetComponent<Button>().interactable = false;

        var item10 = StoreInfo.GetPurchasableItemWithProductId(DonateStore.DONATE10_ITEM_ID);
        ChangeDonateButtonTextWithLocalPrice(GameObject.Find("Button10").GetComponentInChildren<Text>(),
            (item10.PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency);
        if (DonateStoreHelper.Purchased(DonateStore.DONATE10_ITEM_ID))
            GameObject.Find("Button10").GetComponent<Button>().interactable = false;
    }

    #region EventHandler
    //-------------------------------------------------------------------------------------
    //Handlers
    public void OnIabServiceStarted()
    {
        // Prices and enabled states are refreshed each time this event fires.
        iabStarted = true;
        RefreshDonateButtons();
    }

    public void OnButtonDonate1Clicked()
    {
        // Recorded before the request so OnMarketPurchase can find and disable the matching
        // button.
        selectedBuyButton = "Button1";
        RequestDonate(DonateStore.DONATE01_ITEM_ID);
    }

    public void OnButtonDonate2Clicked()
    {
        selectedBuyButton = "Button2";
        RequestDonate(DonateStore.DONATE02_ITEM_ID);
    }

    public void OnButtonDonate3Clicked()
    {
        selectedBuyButton = "Button3";
        RequestDonate(DonateStore.DONATE03_ITEM_ID);
    }

    public void OnButtonDonate4Clicked()
    {
        selectedBuyButton = "Button4";
        RequestDonate(DonateStore.DONATE04_ITEM_ID);
    }

    public void OnButtonDonate5Clicked()
    {
        selectedBuyButton = "Button5";
        RequestDonate(DonateStore.DONATE05_ITEM_ID);
    }

    public void OnButtonDonate10Clicked()
    {
        selectedBuyButton = "Button10";
        RequestDonate(DonateStore.DONATE10_ITEM_ID);
    }

    public void OnButtonBackClicked()
    {
        Close();
    }

    #endregion




    void RequestDonate(String productIdentifier)
    {
        // Drops the click while an earlier purchase is still pending.
        if (onRequest == false)
        {
            try
            {
                Debug.Log("productID : " + productIdentifier);
                // Set before BuyItem and cleared in the catch, so an exception from BuyItem does
                // not leave later clicks blocked.
                onRequest = true;
                buyID = productIdentifier;
                StoreInventory.BuyItem(buyID);
            }
            catch (System.Exception e)
            {
                onRequest = false;
                Debug.Log("Exception : " + e.Message);
            }
        }
    }




    //--- Store Event handlers

    public void onSoomlaStoreInitialized()
    {
    }

    public void OnMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload)
    {
        Debug.Log("OnMarketPurchase success " + buyID + "");
        // A completed purchase also makes the session ad-free at once, without waiting for a
        // restore.
        onRequest = false;

      
        XSingleton<XAdmobBanner>.Instance.Close();
        XSingleton<XAdmobInterstitial>.Instance.Close();

        

        // Uses the button name saved at click time.
        Button b = GameObject.Find(selectedBuyButton).GetComponent<Button>();
        if (b != null)
        {
            b.interactable = false;
        }
    }

    public void onUnexpectedStoreError(int errorCode)
    {
        SoomlaUtils.LogError("ExampleEventHandler", "error with code: " + errorCode);
        // Clears the pending flag so the user can try again.
        onRequest = false;
    }

    public void OnBillingNotSupported()
    {
        onRequest = false;
    }

    //called when a purchase is cancelled
    public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        onRequest = false;  
    }
}
