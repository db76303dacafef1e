/*
 * Example menu where the user types a product and presses a button to start a Facebook Canvas
 * payment for it.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
    class Pay : MenuBase
    {
        string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (Button("通话费用"))
            {
                this.CallFBPay();
            }
            GUILayout.Space(10);
        }

        void CallFBPay()
        {
            // Requests one unit of the typed product with the "purchaseitem" action, and the
            // inherited HandleResult receives the outcome.
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                null,
                null,
                null,
                null,
                null,
                this.HandleResult);
        }
    }
}
