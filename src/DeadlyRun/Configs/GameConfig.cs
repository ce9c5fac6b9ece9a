namespace DeadlyRun.Configs
{
    /// <summary>
    /// Gameplay tuning values, read from Resources/Configs/GameConfig.json.
    /// </summary>
    public class GameConfig
    {
        /// <summary>Run speed a player slides on with after a fall.</summary>
        public float BasicPlayerRunSpeed { get; set; }

        /// <summary>Seconds a respawned player waits before running again.</summary>
        public float RespawnTime { get; set; }

        public bool CheatsEnabled { get; set; }
    }
}
