using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Purchases of the IAP scene. A product is given only when the store answers paid.
/// </summary>
public class iAPManager : MonoBehaviour
{
    public Buy2XBtn Buy2X;
    public BuyVIPBtn BuyVIP;
    public Buy24FreeBtn Buy24Free;
    public Buy10KBtn Buy10K;
    public Buy50KBtn Buy50K;
    public Buy1MBtn Buy1M;

    public string SelectedItemID;

    /// <summary>
    /// Products the store reports owned come back as purchased. Runs after the buttons' Start, which
    /// find their sprites.
    /// </summary>
    void Start()
    {
        if (Store.IsOwned(Buy2X.androidItemID))
            Buy2X.SetPurchased();
        if (Store.IsOwned(BuyVIP.androidItemID))
            BuyVIP.SetPurchased();
        if (Store.IsOwned(Buy24Free.androidItemID))
            Buy24Free.SetPurchased();
    }

    public void SetSelectedItemID(string productID)
    {
        SelectedItemID = productID;
    }

    public void BuyConsumableItemConfirm(string productID)
    {
        Store.Purchase(productID, Purchased);
    }

    public void BuyNonConsumableItemConfirm(string productID)
    {
        Store.Purchase(productID, Purchased);
    }

    /// <summary>
    /// Unpaid, nothing is given. Paid, the first button with that product id gets it; the daily pass
    /// also stores its end, one day from now in UTC.
    /// </summary>
    void Purchased(string productID, bool paid)
    {
        if (!paid)
            return;

        if (productID == "iap_daily_pass")
            PlayerPrefs.SetString("DailyPassEXP", DateTime.UtcNow.AddDays(1).ToString("o", CultureInfo.InvariantCulture));

        if (productID == Buy2X.androidItemID)
            Buy2X.Bought();
        else if (productID == BuyVIP.androidItemID)
            BuyVIP.Bought();
        else if (productID == Buy24Free.androidItemID)
            Buy24Free.Bought();
        else if (productID == Buy10K.androidItemID)
            Buy10K.Bought();
        else if (productID == Buy50K.androidItemID)
            Buy50K.Bought();
        else if (productID == Buy1M.androidItemID)
            Buy1M.Bought();
    }
}
