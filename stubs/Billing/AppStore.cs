// Stands in for the app store's billing (in-app purchases through Unity IAP): it answers every purchase unpaid,
// unless the host (a test) has had the player pay for it.
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class AppStore
    {
        private static readonly HashSet<string> toPay = new HashSet<string>();
        private static readonly Dictionary<string, string> receipts = new Dictionary<string, string>();

        /// <summary>The host's call: the player pays when the product is next bought.</summary>
        public static void PayNextPurchase(string productId) => toPay.Add(productId);

        /// <summary>Buys the product: calls back with the receipt of a paid purchase, or with null when unpaid.</summary>
        public static void Purchase(string productId, Action<string> done)
        {
            string receipt = null;
            if (toPay.Remove(productId))
            {
                receipts[receipt = Guid.NewGuid().ToString("N")] = productId;
            }

            done(receipt);
        }

        /// <summary>The product a receipt was issued for, or null when this store didn't issue it.</summary>
        public static string ProductOf(string receipt) =>
            receipt != null && receipts.TryGetValue(receipt, out var productId) ? productId : null;
    }
}
