// Stand-in for the in-app billing service: not rebuilt. Titles and prices come from the product
// lists its caller fills, and every purchase is answered unpaid, so nothing is granted.
using System.Collections.Generic;
using UnityEngine;

public class PurchaseController
{
    static PurchaseController g_instance;
    public readonly Dictionary<string, string> m_titles = new Dictionary<string, string>();
    public readonly Dictionary<string, string> m_prices = new Dictionary<string, string>();

    public static PurchaseController Instance()
    {
        if (g_instance == null) g_instance = new PurchaseController();
        return g_instance;
    }

    public string GetTitle(string productId) { string title; return m_titles.TryGetValue(productId, out title) ? title : string.Empty; }
    public string GetPrice(string productId) { string price; return m_prices.TryGetValue(productId, out price) ? price : string.Empty; }

    public void Purchase(string productId)
    {
        Debug.Log("Purchase of " + productId + " not paid: nothing granted");
    }
}
