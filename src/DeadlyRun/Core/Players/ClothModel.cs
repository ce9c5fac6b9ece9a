using DeadlyRun.Configs;

namespace DeadlyRun.Core.Players
{
    /// <summary>
    /// The player's state of one cloth, read live from the inventory. Default clothes are opened and owned from the
    /// start.
    /// </summary>
    public class ClothModel
    {
        private readonly ClothData data;
        private readonly PlayerInventory inventory;

        internal ClothModel(ClothData data, PlayerInventory inventory)
        {
            this.data = data;
            this.inventory = inventory;
        }

        public int Id => data.id;
        public bool IsPremium => data.premium;

        /// <summary>In Teeth for premium clothes, else in CoinZ.</summary>
        public int Price => data.price;

        public bool IsOpened => data.isDefault || inventory.OpenedClothes.Contains(Id);
        public bool IsPurchased => data.isDefault || inventory.PurchasedClothes.Contains(Id);

        /// <summary>Opened and not yet shown as new.</summary>
        public bool NeedShowOpenAnimation => inventory.NewClothes.Contains(Id);
    }
}
