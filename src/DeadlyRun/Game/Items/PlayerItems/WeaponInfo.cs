using System;
using UnityEngine;

namespace DeadlyRun.Game.Items.PlayerItems
{
    /// <summary>
    /// A weapon of the catalogue: its type and its image.
    /// </summary>
    [Serializable]
    public class WeaponInfo
    {
        public PlayerItemType ItemType;
        public Sprite Image;
    }
}
