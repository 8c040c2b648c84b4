// Stand-in for the in-app billing plug-in: there is no store, so prices stay empty and every
// purchase answers unpaid, unless a test sets AnswerPaid.
using System;
using UnityEngine;

public class AVInAppID
{
    public string Name, AndroidID, iOSID, WindowsPhoneID, AmazonID, Display;
    public bool isConsumable;
    public Action OnBought;
    public string Price = string.Empty;
}

public class AVInAppUnity : AVPlugin<AVInAppUnity>
{
    /// <summary>Stand-in only: when true (set by tests alone) a purchase is paid and calls OnBought.</summary>
    public bool AnswerPaid;

    public void RequestPurchasePrices()
    {
        Debug.Log("Billing: no store, no prices");
    }

    public void RequestPurchase(AVInAppID id)
    {
        if (AnswerPaid)
        {
            Debug.Log("Purchase " + id.Name + ": paid");
            id.OnBought();
        }
        else
            Debug.Log("Purchase " + id.Name + ": unpaid");
    }
}
