using System;
using Billing;

/// <summary>
/// In-app purchases: chapters and hints.
/// </summary>
public class MyIAPManager : Singleton<MyIAPManager>
{
    public const string PRODUCT_CHAPTER2 = "chapter2";
    public const string PRODUCT_HINTS = "hints";

    // The product of the purchase under way, or null.
    public string mLastPaymentId;

    protected MyIAPManager() {}

    public void Initialize()
    {
        BillingStandIn.Initialize();
    }

    public void BuyProduct(string productId, Action<bool> onResult)
    {
        mLastPaymentId = productId;
        BillingStandIn.Purchase(productId, paid =>
        {
            mLastPaymentId = null;
            onResult(paid);
        });
    }
}
