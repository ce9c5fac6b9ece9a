using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace DeadlyRun.PlayFabIntegration
{
    /// <summary>
    /// The player's inventory on the back end, where bought products arrive as bundles.
    /// </summary>
    public class PlayFabInventory
    {
        public static PlayFabInventory Instance { get; } = new PlayFabInventory();

        /// <summary>
        /// Opens, one after another, the bundles (items of class "Bundle") in the given inventory.
        /// </summary>
        public async Task LoadAndOpenBundles(List<ItemInstance> inventory)
        {
            foreach (var bundle in inventory.Where(item => item.ItemClass == "Bundle").ToList())
            {
                await PlayFabManager.Call<UnlockContainerInstanceRequest, UnlockContainerItemResult>(
                    PlayFabClientAPI.UnlockContainerInstance,
                    new UnlockContainerInstanceRequest { ContainerItemInstanceId = bundle.ItemInstanceId });
                Debug.Log($"Opened bundle {bundle.ItemId}");
            }
        }
    }
}
