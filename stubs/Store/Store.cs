// Stand-in for the app store's in-app billing. Not a real store: nothing is charged, and a
// purchase is unpaid unless a test called PayNextPurchase() just before.
using System;
using System.Collections.Generic;

/// <summary>
/// App-store billing.
/// </summary>
public static class Store
{
    static bool s_payNext;
    static readonly HashSet<string> s_owned = new HashSet<string>();

    /// <summary>
    /// Test hook: the next purchase is paid.
    /// </summary>
    public static void PayNextPurchase()
    {
        s_payNext = true;
    }

    /// <summary>
    /// Buys productId; done gets the id and whether it was paid.
    /// </summary>
    public static void Purchase(string productId, Action<string, bool> done)
    {
        bool paid = s_payNext;
        s_payNext = false;
        if (paid) s_owned.Add(productId);
        done(productId, paid);
    }

    /// <summary>
    /// True once a paid purchase of productId was made.
    /// </summary>
    public static bool IsOwned(string productId)
    {
        return s_owned.Contains(productId);
    }

    public static void Reset()
    {
        s_payNext = false;
        s_owned.Clear();
    }
}
