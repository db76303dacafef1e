using UnityEngine;

/// <summary>
/// Asks the app store for a product and tells the player the outcome.
/// </summary>
public class InAppPurchases
{
    public bool BuyProductID(string productId)
    {
        bool paid = Billing.AppStore.Purchase(productId);
        if (paid)
        {
            UIGamePlayMain.Singleton.API_ShowNotification("购买成功：" + productId);
        }
        else
        {
            UIGamePlayMain.Singleton.API_ShowNotification("购买未完成：" + productId + " 未付款。");
        }
        return paid;
    }
}
