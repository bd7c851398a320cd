// Stand-in for the billing service (GameServices, InappPurchase): it never takes payment and grants nothing. Not the vendor's code.
using System;
using UnityEngine;

public class GameServices : MonoBehaviour
{
    public static GameServices instance;
    public InappPurchase InappPurchase = new InappPurchase();

    void Awake()
    {
        instance = this;
    }
}

public class InappPurchase
{
    public string lastSku;

    // Records the request and answers unpaid; no purchase can succeed here.
    public void BuyProduct(string sku)
    {
        lastSku = sku;
        Console.WriteLine("[billing] " + sku + ": not paid");
    }
}
