using System;
using DeadlyRun.Core.Players;
using UnityEngine;

namespace DeadlyRun.Configs
{
    /// <summary>
    /// Config record of one cloth.
    /// </summary>
    [Serializable]
    public class ClothData
    {
        public int id;
        public string name;
        public ClothType clothType;
        public int price;
        public bool premium;
        public bool isDefault;

        /// <summary>Prefab asset path, e.g. "Prefabs/Game/Player/Clothes/Cap.prefab".</summary>
        public string path;

        /// <summary>Icon asset path, e.g. "Assets/Resources/Icons/hat.png".</summary>
        public string iconPath;

        /// <summary>The player's state of this cloth; null until the profile has loaded.</summary>
        public ClothModel Model => Profile.Inventory == null ? null : new ClothModel(this, Profile.Inventory);

        public bool IsOpened => Model?.IsOpened == true;

        /// <summary>The icon sprite from Resources, found by the icon's asset path.</summary>
        public Sprite Icon => Resources.Load<Sprite>(iconPath.Replace("Assets/Resources/", "").Replace(".png", ""));
    }
}
