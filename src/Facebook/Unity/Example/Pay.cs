/*
 * Draws a test menu with a product field and a button that starts a Facebook Canvas payment for
 * that product, passing the outcome to the menu's result handler.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            // Requests one unit of the typed product with the purchaseitem action and leaves every
            // optional argument null.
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
