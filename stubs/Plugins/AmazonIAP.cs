// Stand-in for Amazon's in-app purchasing plug-in: item data answered with the items asked for; every purchase answers unpaid (purchaseFailedEvent).
using System;
using System.Collections.Generic;

public static class AmazonIAP
{
    public static void initiateItemDataRequest(string[] skus)
    {
        List<AmazonItem> items = new List<AmazonItem>();
        foreach (string sku in skus)
        {
            AmazonItem item = new AmazonItem();
            item.sku = sku;
            items.Add(item);
        }
        // Here the finished event fires before this call returns, reporting no unavailable skus
        // and items that carry only their sku, whereas Amazon's plug-in answers later, from its
        // native callback.
        AmazonIAPManager.ItemDataFinished(new List<string>(), items);
    }

    public static void initiatePurchaseRequest(string sku)
    {
        Console.WriteLine("Amazon store: purchase of " + sku + " not paid");
        AmazonIAPManager.PurchaseFailed("FAILED");
    }
}

// Nothing here raises purchaseSuccessfulEvent: no purchase pays.
public static class AmazonIAPManager
{
    public static event Action itemDataRequestFailedEvent;
    public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
    public static event Action purchaseUpdatesRequestFailedEvent;
    public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
    public static event Action<bool> onSdkAvailableEvent;
    public static event Action<string> onGetUserIdResponseEvent;

    internal static void ItemDataFinished(List<string> unavailableSkus, List<AmazonItem> items)
    {
        if (itemDataRequestFinishedEvent != null)
        {
            itemDataRequestFinishedEvent(unavailableSkus, items);
        }
    }

    internal static void PurchaseFailed(string reason)
    {
        if (purchaseFailedEvent != null)
        {
            purchaseFailedEvent(reason);
        }
    }

    internal static void Clear()
    {
        itemDataRequestFailedEvent = null;
        itemDataRequestFinishedEvent = null;
        purchaseFailedEvent = null;
        purchaseSuccessfulEvent = null;
        purchaseUpdatesRequestFailedEvent = null;
        purchaseUpdatesRequestSuccessfulEvent = null;
        onSdkAvailableEvent = null;
        onGetUserIdResponseEvent = null;
    }
}

public class AmazonItem
{
    public string sku;
}

public class AmazonReceipt
{
    public string sku;
}
