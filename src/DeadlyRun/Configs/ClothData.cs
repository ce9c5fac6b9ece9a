using System;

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
    }
}
