// Stand-in for the older in-app billing plugin behind scPopup (a store service): it answers unpaid, so a purchase
// delivers nothing and reports the purchase as failed. Only a test's own call (InAppAnswers) makes it deliver a
// purchase, with a receipt and signature.
using System;

public delegate void PurchaseCompleted(string json, string signature);

public delegate void PurchaseFailed(string productId, string error);

public static class InAppAnswers
{
    // A purchase is paid for.
    public static bool Pay;
}

public class InAppManager
{
    int orders;

    // A purchase that did not go through (declined or cancelled in the store).
    public event PurchaseFailed purchaseFailed;

    public void Purchase_Product(string productId, PurchaseCompleted callback)
    {
        if (!InAppAnswers.Pay)
        {
            Console.WriteLine("[Billing] purchase of " + productId + " declined");
            purchaseFailed?.Invoke(productId, "declined");
            return;
        }
        orders++;
        var json = "{\"orderId\":\"STAND-IN." + orders + "\",\"productId\":\"" + productId + "\",\"purchaseState\":0}";
        var signature = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(productId + "." + orders));
        Console.WriteLine("[Billing] purchase of " + productId + " paid");
        callback(json, signature);
    }
}
