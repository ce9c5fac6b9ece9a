using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.PlayFabIntegration;
using PlayFab.ClientModels;

namespace DeadlyRun.Core.Players
{
    /// <summary>
    /// The zombie's look: head, jaw and colour indices, and one worn cloth per slot. Wear and TakeOff change the
    /// costume here; SaveCostume saves it.
    /// </summary>
    public class PlayerCostume
    {
        private readonly Dictionary<ClothType, int> worn;

        internal PlayerCostume(Dictionary<string, UserDataRecord> data)
        {
            HeadIndex = PlayFabDataTools.GetValue(data, nameof(HeadIndex), 0);
            JawIndex = PlayFabDataTools.GetValue(data, nameof(JawIndex), 0);
            Color = PlayFabDataTools.GetValue(data, nameof(Color), 0);
            worn = Profile.Read(data, nameof(PlayerCostume), new Dictionary<ClothType, int>());
        }

        public int HeadIndex { get; }
        public int JawIndex { get; }
        public int Color { get; }

        /// <summary>The worn cloth ids.</summary>
        public ICollection<int> CostumeIds => worn.Values;

        /// <summary>A copy of the worn cloth ids.</summary>
        public List<int> ClosesClone => worn.Values.ToList();

        /// <summary>The id of the cloth worn in the slot, or -1.</summary>
        public int GetWearedCloth(ClothType type) => worn.GetValueOrDefault(type, -1);

        public bool HasClothOfType(ClothType type) => worn.ContainsKey(type);

        /// <summary>Puts the cloth on in its slot, in place of the one there.</summary>
        public void Wear(ClothData cloth) => worn[cloth.clothType] = cloth.id;

        public void TakeOff(ClothData cloth)
        {
            if (GetWearedCloth(cloth.clothType) == cloth.id)
            {
                worn.Remove(cloth.clothType);
            }
        }

        public void SaveCostume() => Profile.Save(nameof(PlayerCostume), worn);
    }
}
