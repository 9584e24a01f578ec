// Stand-in for Prime31's Google in-app billing plug-in: billing supported; every purchase answers unpaid (purchaseFailedEvent).
using System;
using System.Collections;

public static class IABAndroid
{
    /// <summary>
    /// The key is ignored and billing is reported supported at once.
    /// </summary>
    public static void init(string publicKey)
    {
        IABAndroidManager.BillingSupported(true);
    }

    /// <summary>
    /// Never opens Google Play's purchase flow; every product fails at once.
    /// </summary>
    public static void purchaseProduct(string productId)
    {
        Console.WriteLine("Store: purchase of " + productId + " not paid");
        IABAndroidManager.PurchaseFailed(productId);
    }

    public static void stopBillingService()
    {
    }
}

// Nothing here raises purchaseSucceededEvent: no purchase pays.
public static class IABAndroidManager
{
    public static event Action<bool> billingSupportedEvent;
    public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
    public static event Action<Hashtable> purchaseSignatureVerificationFailedEvent;
    public static event Action<string, string> purchaseSucceededEvent;
    public static event Action<string, string> purchaseCancelledEvent;
    public static event Action<string, string> confirmationFailedEvent;
    public static event Action<string, string> purchaseRefundedEvent;
    public static event Action<string, string> purchaseFailedEvent;
    public static event Action transactionsRestoredEvent;
    public static event Action<string> transactionRestoreFailedEvent;

    internal static void BillingSupported(bool supported)
    {
        if (billingSupportedEvent != null)
        {
            billingSupportedEvent(supported);
        }
    }

    internal static void PurchaseFailed(string productId)
    {
        if (purchaseFailedEvent != null)
        {
            purchaseFailedEvent(productId, "");
        }
    }

    internal static void Clear()
    {
        billingSupportedEvent = null;
        purchaseSignatureVerifiedEvent = null;
        purchaseSignatureVerificationFailedEvent = null;
        purchaseSucceededEvent = null;
        purchaseCancelledEvent = null;
        confirmationFailedEvent = null;
        purchaseRefundedEvent = null;
        purchaseFailedEvent = null;
        transactionsRestoredEvent = null;
        transactionRestoreFailedEvent = null;
    }
}
