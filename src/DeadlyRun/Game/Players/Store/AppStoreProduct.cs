using System;
using Billing;
using DeadlyRun.PlayFabIntegration;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace DeadlyRun.Game.Players.Store
{
    /// <summary>
    /// A shop item sold for real money through the app store's billing. GiveToPlayer runs once the store says the
    /// purchase is paid and the back end has accepted its receipt (which puts the product's bundle in the
    /// inventory). An unpaid purchase changes nothing.
    /// </summary>
    public abstract class AppStoreProduct : ShopItem
    {
        /// <summary>The store's product id, e.g. "CoinsPackHard3".</summary>
        public string ProductId => $"{Type}{Size}";

        public override void Buy()
        {
            AppStore.Purchase(ProductId, async receipt =>
            {
                if (receipt == null)
                {
                    Debug.Log($"Purchase of {ProductId} not paid");
                    return;
                }

                try
                {
                    await PlayFabManager.Call<ValidateGooglePlayPurchaseRequest, ValidateGooglePlayPurchaseResult>(
                        PlayFabClientAPI.ValidateGooglePlayPurchase, new ValidateGooglePlayPurchaseRequest { ReceiptJson = receipt });
                    await GiveToPlayer();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }
    }
}
