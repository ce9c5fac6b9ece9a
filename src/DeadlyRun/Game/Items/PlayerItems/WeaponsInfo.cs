using System.Collections.Generic;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Game.Items.PlayerItems
{
    /// <summary>
    /// The catalogue of the weapons, a scene object.
    /// </summary>
    public class WeaponsInfo : GameGlobalMonoBehaviour<WeaponsInfo>
    {
        [SerializeField, EditorAssigned] private List<WeaponInfo> weapons = new List<WeaponInfo>();

        public IEnumerable<WeaponInfo> Weapons => weapons;

        /// <summary>The weapon's record; null for a type the catalogue lacks.</summary>
        public WeaponInfo GetWeaponByType(PlayerItemType type) => weapons.Find(weapon => weapon.ItemType == type);
    }
}
