using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Analytics;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.PlayFabIntegration;
using PlayFab.ClientModels;

namespace DeadlyRun.Core.Players
{
    /// <summary>
    /// The player's keys, boosters, weapons and clothes (opened, bought, and opened but not yet shown as new).
    /// </summary>
    public class PlayerInventory
    {
        /// <summary>The weapons every player has; the others are unlocked by rewards.</summary>
        private static readonly PlayerItemType[] StartingWeapons = { PlayerItemType.Missile, PlayerItemType.Fish, PlayerItemType.Lego };

        internal PlayerInventory(Dictionary<string, UserDataRecord> data)
        {
            Keys = PlayFabDataTools.GetValue(data, nameof(Keys), 0);
            Chest = new Chest(data);
            OpenedClothes = Profile.Read(data, nameof(OpenedClothes), new HashSet<int>());
            PurchasedClothes = Profile.Read(data, nameof(PurchasedClothes), new HashSet<int>());
            NewClothes = Profile.Read(data, nameof(NewClothes), new HashSet<int>());
            UnlockedWeapons = Profile.Read(data, nameof(UnlockedWeapons), new HashSet<PlayerItemType>());
        }

        public int Keys { get; private set; }
        public Chest Chest { get; }

        /// <summary>The weapons the lottery draws from: the starting ones and the unlocked ones, in PlayerItemType's order.</summary>
        public List<PlayerItemType> CurrentlyAvailableWeapons =>
            Enum.GetValues<PlayerItemType>().Where(t => StartingWeapons.Contains(t) || UnlockedWeapons.Contains(t)).ToList();

        internal HashSet<int> OpenedClothes { get; }
        internal HashSet<int> PurchasedClothes { get; }
        internal HashSet<int> NewClothes { get; }
        private HashSet<PlayerItemType> UnlockedWeapons { get; }

        public void AddKeys(int amount, CurrencyItemType source)
        {
            Keys += amount;
            An.Grant("Key", amount, source);
            Profile.Save(nameof(Keys), Keys);
        }

        /// <summary>Adds the weapon to the ones the lottery draws from.</summary>
        public void UnlockWeapon(PlayerItemType weapon, CurrencyItemType source)
        {
            if (UnlockedWeapons.Add(weapon))
            {
                An.Grant(weapon.ToString(), 1, source);
                Profile.Save(nameof(UnlockedWeapons), UnlockedWeapons);
            }
        }

        /// <summary>Opens the cloth for buying; a newly opened one is shown as new.</summary>
        public void UnblockCloth(ClothModel cloth)
        {
            if (OpenedClothes.Add(cloth.Id))
            {
                NewClothes.Add(cloth.Id);
                Profile.Save(nameof(OpenedClothes), OpenedClothes);
                Profile.Save(nameof(NewClothes), NewClothes);
            }
        }

        public void OnOpenAnimationShown(ClothModel cloth)
        {
            NewClothes.Remove(cloth.Id);
            Profile.Save(nameof(NewClothes), NewClothes);
        }

        internal void OnClothBought(ClothModel cloth)
        {
            PurchasedClothes.Add(cloth.Id);
            Profile.Save(nameof(PurchasedClothes), PurchasedClothes);
        }
    }
}
