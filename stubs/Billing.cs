// Stand-ins for the billing plug-ins (StoreKit on iOS, Google in-app billing, Boku). They answer
// unpaid: every purchase is reported cancelled and restores finish with nothing restored. Only a
// test's own call to a Succeed method makes a purchase succeed.
using System;
using UnityEngine;

public static class StoreKitBinding
{
    /// <summary>
    /// Always true in this stub, while StoreKit gives false on a device where in-app purchases are
    /// restricted.
    /// </summary>
    public static bool canMakePayments() { return true; }

    public static void purchaseProduct(string productIdentifier, int quantity)
    {
        Plugins.Ask("StoreKit.purchaseProduct " + productIdentifier + " " + quantity);
        // The cancel event fires inside this call, before it returns, unlike StoreKit, which
        // reports a purchase's outcome later.
        StoreKitManager.Cancelled();
    }

    public static void restoreCompletedTransactions()
    {
        Plugins.Ask("StoreKit.restoreCompletedTransactions");
        StoreKitManager.Restored();
    }
}

/// <summary>The StoreKit plug-in's events.</summary>
public static class StoreKitManager
{
    public static event Action<string, string, int> purchaseSuccessfulEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<string> purchaseCancelledEvent;
    public static event Action restoreTransactionsFinishedEvent;
    public static event Action<string> restoreTransactionsFailedEvent;

    internal static void Cancelled() { purchaseCancelledEvent?.Invoke("cancelled"); }
    internal static void Restored() { restoreTransactionsFinishedEvent?.Invoke(); }

    /// <summary>For a test only: reports a purchase as paid.</summary>
    public static void SucceedPurchase(string productIdentifier) { purchaseSuccessfulEvent?.Invoke(productIdentifier, "test receipt", 1); }
}

public static class IABAndroid
{
    public static void init(string publicKey) { Plugins.Ask("IABAndroid.init"); }

    public static void startCheckBillingAvailableRequest()
    {
        Plugins.Ask("IABAndroid.startCheckBillingAvailableRequest");
        // Billing is reported supported at once and every time, whereas Google billing can answer
        // that it is unsupported.
        IABAndroidManager.Supported();
    }

    public static void restoreTransactions()
    {
        Plugins.Ask("IABAndroid.restoreTransactions");
        IABAndroidManager.Restored();
    }

    public static void purchaseProduct(string productId)
    {
        Plugins.Ask("IABAndroid.purchaseProduct " + productId);
        IABAndroidManager.Cancelled();
    }
}

public static class IABAndroidManager
{
    public static event Action<bool> billingSupportedEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action purchaseCancelledEvent;
    public static event Action transactionsRestoredEvent;
    public static event Action transactionRestoreFailedEvent;

    internal static void Supported() { billingSupportedEvent?.Invoke(true); }
    internal static void Restored() { transactionsRestoredEvent?.Invoke(); }
    internal static void Cancelled() { purchaseCancelledEvent?.Invoke(); }

    /// <summary>For a test only: reports a purchase as paid.</summary>
    public static void SucceedPurchase(string productId) { purchaseSucceededEvent?.Invoke(productId); }
}

public static class Boku
{
    public enum State { PAYMENT_REQUEST_IDLE, PAYMENT_REQUEST_IN_PROGRESS }

    public static State currentState { get { return State.PAYMENT_REQUEST_IDLE; } }
    public static void initialize(string merchantId, string apiKey, string serviceId, string subMerchantName) { Plugins.Ask("Boku.initialize"); }
    public static void purchase(string productId, string productDescription) { Plugins.Ask("Boku.purchase " + productId); }
}
