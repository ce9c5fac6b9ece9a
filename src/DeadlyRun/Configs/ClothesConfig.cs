using System.Collections.Generic;

namespace DeadlyRun.Configs
{
    /// <summary>
    /// Every cloth of the game, read from Resources/Configs/ClothesConfig.json.
    /// </summary>
    public class ClothesConfig
    {
        public List<ClothData> clothes = new List<ClothData>();
    }
}
