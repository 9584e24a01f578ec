/*
 * Sells invincibility packs through Google Play or Amazon in-app billing and keeps the player's
 * count in encrypted preferences. Start picks product ids for the current platform and starts each
 * store's setup. OnEnable subscribes handlers to both stores' static events. A billing-support
 * flag, set by the store callbacks, decides whether IAPInitiatePurchaseInvincibility sends a store
 * request. A successful purchase, with Amazon receipts routed through the Android handler, adds to
 * the stored count, logs an analytics event and raises StorePurchaseComplete. Failures and cancels
 * raise their own events, so UI code can react without knowing which store is in use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour
{

    /// <summary>
    /// Shared signature for all four store events; listeners get no arguments, only which stage was
    /// reached.
    /// </summary>
    public delegate void StoreManagerEventHandler();

    public event StoreManagerEventHandler StorePurchaseInitiated;
    public event StoreManagerEventHandler StorePurchaseComplete;
    public event StoreManagerEventHandler StorePurchaseFailed;
    public event StoreManagerEventHandler StorePurchaseCancelled;

    /// <summary>
    /// Passed to IABAndroid.init in Start and again on each resume on Android.
    /// </summary>
    public string keyAndroidPublic;

    /// <summary>
    /// Stays false until the Android billing callback or the Amazon item data result arrives; while
    /// false, a purchase attempt only shows an error alert.
    /// </summary>
    private bool isBillingSupported = false;

    /// <summary>
    /// Filled in Start; purchaseSucceededEvent compares incoming product ids against these three
    /// fields.
    /// </summary>
    private string invincibility15String;
    private string invincibility40String;
    private string invincibility100String;

    /// <summary>
    /// Preference key under which the invincibility count is stored.
    /// </summary>
    private string numInvicibilityString = "numInvincibility";

    private bool hasAwaredPremiumBonus = false;

    public bool HasAwaredPremiumBonus { get => hasAwaredPremiumBonus; set => hasAwaredPremiumBonus = value; }
    public bool IsBillingSupported { get => isBillingSupported; }

    void Awake()
    {
        // Keeps this object, and with it the store event subscriptions, alive across scene loads.
        DontDestroyOnLoad(this);

        // Gives EncryptedPlayerPrefs its key list in Awake, so it is set before any Start-time
        // code reads or writes the count.
        EncryptedPlayerPrefs.keys = new string[] {"KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5"};
    }

    void Start()
    {
        // set the in-app purchase strings for the current platform
        if (Managers.CurrentPlatform == PLATFORM.ANDROID)
        {
            invincibility15String = "fwfw_iap_15_invincibility";
            invincibility40String = "fwfw_iap_40_invincibility";
            invincibility100String = "fwfw_iap_100_invincibility";
        }
        else
        {
            // On non-Android platforms these match the Amazon SKUs exactly, so Amazon receipts
            // routed into purchaseSucceededEvent match these fields.
            invincibility15String = "FWFW_IAP_15_INV";
            invincibility40String = "FWFW_IAP_40_INV";
            invincibility100String = "FWFW_IAP_100_INV";
        }

        // AMAZON: we have to call initiateItemDataRequest first to cache our list of products
        if (Managers.CurrentPlatform == PLATFORM.AMAZONKINDLEFIRE)
        {
            AmazonIAP.initiateItemDataRequest(new string[]
            {
                "FWFW_IAP_15_INV", "FWFW_IAP_40_INV", "FWFW_IAP_100_INV"
            });
        }

        // Runs on every platform, not only Android.
        IABAndroid.init(keyAndroidPublic);
    }

    public void OnApplicationPause(bool theState)
    {
        // Unity passes false when the app resumes; pausing (true) does nothing here.
        if (theState == false)
        {
            // reinitialize the billing system onUnpause so we can restore purchases
            if (Managers.CurrentPlatform == PLATFORM.ANDROID)
            {
                IABAndroid.init(keyAndroidPublic);
            }
            else if (Managers.CurrentPlatform == PLATFORM.AMAZONKINDLEFIRE)
            {
                AmazonIAP.initiateItemDataRequest(new string[]
                {
                "FWFW_IAP_15_INV", "FWFW_IAP_40_INV", "FWFW_IAP_100_INV"
                });
            }
        }
    }

    #region Event Listeners

    void OnEnable()
    {
        // Each subscription is undone in OnDisable, so re-enabling the component does not attach
        // handlers twice and the static events drop this object while it is disabled.
        IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSignatureVerificationFailedEvent += purchaseSignatureVerificationFailedEvent;
        IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
        IABAndroidManager.confirmationFailedEvent += confirmationFailedEvent;
        IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
        IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
        IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;

        AmazonIAPManager.itemDataRequestFailedEvent += amazonItemDataRequestFailedEvent;
        AmazonIAPManager.itemDataRequestFinishedEvent += amazonItemDataRequestFinishedEvent;
        AmazonIAPManager.purchaseFailedEvent += amazonPurchaseFailedEvent;
        AmazonIAPManager.purchaseSuccessfulEvent += amazonPurchaseSuccessfulEvent;
        AmazonIAPManager.purchaseUpdatesRequestFailedEvent += amazonPurchaseUpdatesRequestFailedEvent;
        AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += amazonPurchaseUpdatesRequestSuccessfulEvent;
        AmazonIAPManager.onSdkAvailableEvent += amazonOnSdkAvailableEvent;
        AmazonIAPManager.onGetUserIdResponseEvent += amazonOnGetUserIdResponseEvent;
    }

    void OnDisable()
    {
        IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSignatureVerificationFailedEvent -= purchaseSignatureVerificationFailedEvent;
        IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
        IABAndroidManager.confirmationFailedEvent -= confirmationFailedEvent;
        IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
        IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
        IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;

        AmazonIAPManager.itemDataRequestFailedEvent -= amazonItemDataRequestFailedEvent;
        AmazonIAPManager.itemDataRequestFinishedEvent -= amazonItemDataRequestFinishedEvent;
        AmazonIAPManager.purchaseFailedEvent -= amazonPurchaseFailedEvent;
        AmazonIAPManager.purchaseSuccessfulEvent -= amazonPurchaseSuccessfulEvent;
        AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= amazonPurchaseUpdatesRequestFailedEvent;
        AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= amazonPurchaseUpdatesRequestSuccessfulEvent;
        AmazonIAPManager.onSdkAvailableEvent -= amazonOnSdkAvailableEvent;
        AmazonIAPManager.onGetUserIdResponseEvent -= amazonOnGetUserIdResponseEvent;
    }

    #endregion

    #region Invicibility Methods

    public bool HasNumInvincibility()
    {
        // True once any count has been stored, even if that count is zero.
        if (EncryptedPlayerPrefs.HasKey(numInvicibilityString))
        {
            return true;
        }
        return false;
    }

    public int GetNumInvincibility()
    {
        // Falls back to 0 when nothing has been stored yet.
        return EncryptedPlayerPrefs.GetInt(numInvicibilityString, 0);
    }

    public void IncrementNumInvincibility(int amount)
    {
        // Read-modify-write: with 15 stored, IncrementNumInvincibility(40) stores 55.
        int previousAmount = this.GetNumInvincibility();
        this.SetNumInvincibility(previousAmount + amount);
    }

    public void IAPInitiatePurchaseInvincibility(int amount)
    {
        // Connectivity is checked before billing support, so an offline device sees the connection
        // alert even when billing is unsupported.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert("No Internet Connection", "Market requires a connection to the internet", "OK");
        }
        else if (isBillingSupported == true)
        {
            // Raised before the store request so listeners can react while the store dialog is
            // open. An amount other than 15, 40 or 100 raises this event but sends no store
            // request.
            OnStorePurchaseInitiated();

            if (amount == 15)
            {
                if (Managers.CurrentPlatform == PLATFORM.ANDROID)
                {
                    IABAndroid.purchaseProduct(invincibility15String);
                }
                else if (Managers.CurrentPlatform == PLATFORM.AMAZONKINDLEFIRE)
                {
                    // Amazon requests use the literal SKU rather than the platform field.
                    AmazonIAP.initiatePurchaseRequest("FWFW_IAP_15_INV");
                }
            }
            else if (amount == 40)
            {
                if (Managers.CurrentPlatform == PLATFORM.ANDROID)
                {
                    IABAndroid.purchaseProduct(invincibility40String);
                }
                else if (Managers.CurrentPlatform == PLATFORM.AMAZONKINDLEFIRE)
                {
                    AmazonIAP.initiatePurchaseRequest("FWFW_IAP_40_INV");
                }
            }
            else if (amount == 100)
            {
                if (Managers.CurrentPlatform == PLATFORM.ANDROID)
                {
                    IABAndroid.purchaseProduct(invincibility100String);
                }
                else if (Managers.CurrentPlatform == PLATFORM.AMAZONKINDLEFIRE)
                {
                    AmazonIAP.initiatePurchaseRequest("FWFW_IAP_100_INV");
                }
            }
        }
        else
        {
            string message = "Billing is not supported for the current user or device";
            EtceteraAndroid.showAlert("Error", message, "Okay");
        }
    }

    #endregion

    #region EncryptedPlayerPrefs Setters - Basically private methods

    private void SetNumInvincibility(int amount)
    {
        // Only reached through IncrementNumInvincibility, so the count changes only by adding to
        // it.
        EncryptedPlayerPrefs.SetInt(numInvicibilityString, amount);
    }

    #endregion

    #region IABAndroidManager billingSupportedEvent Handlers

    void billingSupportedEvent(bool isSupported)
    {
        // Android's answer to init; this is the only source of the flag on that platform.
        isBillingSupported = isSupported;
    }

    void purchaseSignatureVerifiedEvent(Hashtable payload)
    {
    }

    void purchaseSignatureVerificationFailedEvent(Hashtable payload)
    {
        // A failed signature check still raises StorePurchaseComplete, but grants nothing.
        OnStorePurchaseComplete();
    }

    /// <summary>
    /// Also handles Amazon receipts. A product id matching none of the three fields still shows the
    /// success alert and raises StorePurchaseComplete, but adds nothing. Example:
    /// "fwfw_iap_40_invincibility" on Android adds 40 and logs Amount "40".
    /// </summary>
    void purchaseSucceededEvent(string productId, string developerPayload)
    {
        EtceteraAndroid.showAlert("Purchase Successful", "The purchase successfully completed", "Okay");

        if (productId.Equals(invincibility15String))
        {
            this.IncrementNumInvincibility(15);
            var eventDict = new Dictionary<string, string>();
            eventDict.Add("Amount", "15");
            FlurryAndroid.logEvent("g_Invincibility_Earned_IAP", eventDict);
        }
        else if (productId.Equals(invincibility40String))
        {
            this.IncrementNumInvincibility(40);
            var eventDict = new Dictionary<string, string>();
            eventDict.Add("Amount", "40");
            FlurryAndroid.logEvent("g_Invincibility_Earned_IAP", eventDict);
        }
        else if (productId.Equals(invincibility100String))
        {
            this.IncrementNumInvincibility(100);
            var eventDict = new Dictionary<string, string>();
            eventDict.Add("Amount", "100");
            FlurryAndroid.logEvent("g_Invincibility_Earned_IAP", eventDict);
        }

        OnStorePurchaseComplete();
    }

    void purchaseCancelledEvent(string productId, string developerPayload)
    {
        // Forwards the store's cancel to StorePurchaseCancelled listeners; no alert is shown.
        OnStorePurchaseCancelled();
    }

    void confirmationFailedEvent(string productId, string developerPayload)
    {
    }

    void purchaseRefundedEvent(string productId, string developerPayload)
    {
    }

    void purchaseFailedEvent(string productId, string developerPayload)
    {
        // Also reached for Amazon failures; neither argument is read.
        EtceteraAndroid.showAlert("Purchase Failed", "The purchased failed to complete", "Okay");
        OnStorePurchaseFailed();
    }

    void transactionsRestoredEvent()
    {
    }

    void transactionRestoreFailedEvent(string error)
    {
    }


    #endregion

    #region Amazon IAP

    void amazonItemDataRequestFailedEvent()
    {
        // On Amazon, billing support follows the outcome of the item data request from Start or
        // resume.
        isBillingSupported = false;
    }

    void amazonItemDataRequestFinishedEvent(List<string> unavailableSkus, List<AmazonItem> availableItems)
    {
        // The unavailable and available lists are not examined; any finished request counts as
        // support.
        isBillingSupported = true;
    }

    void amazonPurchaseFailedEvent(string reason)
    {
        // The failure reason fills the product id slot, which the Android handler ignores.
        purchaseFailedEvent(reason, "Amazon doesn't have a DeveloperPayload");
    }

    void amazonPurchaseSuccessfulEvent(AmazonReceipt receipt)
    {
        // receipt.sku is matched against the id fields, which hold Amazon SKUs on non-Android
        // platforms.
        purchaseSucceededEvent(receipt.sku, "Amazon doesn't have a DeveloperPayload");
    }

    void amazonPurchaseUpdatesRequestFailedEvent()
    {

    }

    void amazonPurchaseUpdatesRequestSuccessfulEvent(List<string> revokedSkus, List<AmazonReceipt> receipts)
    {
        foreach (var receipt in receipts)
        {
        }
    }

    void amazonOnSdkAvailableEvent(bool isTestMode)
    {
    }

    void amazonOnGetUserIdResponseEvent(string userId)
    {
    }

    #endregion

    #region MessageEvents
    protected virtual void OnStorePurchaseInitiated()
    {
        // The null check keeps the raise from throwing when no listener is subscribed; the three
        // other raise methods follow the same pattern.
        if (StorePurchaseInitiated != null)
        {
            StorePurchaseInitiated();
        }
    }

    protected virtual void OnStorePurchaseComplete()
    {
        if (StorePurchaseComplete != null)
        {
            StorePurchaseComplete();
        }
    }

    protected virtual void OnStorePurchaseFailed()
    {
        if (StorePurchaseFailed != null)
        {
            StorePurchaseFailed();
        }
    }

    protected virtual void OnStorePurchaseCancelled()
    {
        if (StorePurchaseCancelled != null)
        {
            StorePurchaseCancelled();
        }
    }
    #endregion
}
