using DeadlyRun.Core.Players;
using DeadlyRun.Game.Items.PlayerItems;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// A weapon's card in the customize window's weapons tab: its image, under a lock until the player has it.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class WeaponPanel : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private Image image;
        [SerializeField, EditorAssigned] private GameObject lockGroup;

        public void Init(WeaponInfo weapon)
        {
            image.sprite = weapon.Image;
            lockGroup.SetActive(!Profile.Inventory.CurrentlyAvailableWeapons.Contains(weapon.ItemType));
        }
    }
}
