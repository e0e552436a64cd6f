using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's purchase panel for cubes. A purchase is given only when the store answers paid.
/// </summary>
public class iAPManagerPortable : MonoBehaviour
{
    public Buy10KBtn Buy10K;
    public Buy50KBtn Buy50K;
    public Buy1MBtn Buy1M;

    List<string> m_productIDs;
    string m_selectedItemID;

    /// <summary>
    /// Notes the product ids of the panel's buttons, in the order 10K, 50K, 1M.
    /// </summary>
    public void InitiAP()
    {
        m_productIDs = new List<string> { Buy10K.androidItemID, Buy50K.androidItemID, Buy1M.androidItemID };
    }

    public void ShowUI()
    {
        gameObject.SetActive(true);
    }

    public void SetSelectedItemID(string productID)
    {
        m_selectedItemID = productID;
    }

    public void BuyConsumableItemConfirm(string productID)
    {
        Store.Purchase(productID, Purchased);
    }

    /// <summary>
    /// Unpaid, nothing is given. Paid, the first button with that product id gets it.
    /// </summary>
    void Purchased(string productID, bool paid)
    {
        if (!paid)
            return;

        switch (m_productIDs.IndexOf(productID))
        {
            case 0: Buy10K.Bought(); break;
            case 1: Buy50K.Bought(); break;
            case 2: Buy1M.Bought(); break;
        }
    }
}
