using System;
using DeadlyRun.Configs;
using DeadlyRun.Core.Resources;

namespace DeadlyRun
{
    /// <summary>
    /// The configs loaded from Resources, and the app-wide flags.
    /// </summary>
    public static class AppConfig
    {
        private static bool internetConnected = true;

        public static event Action ConfigsLoaded;

        /// <summary>Raised with the new state each time the connection is lost or comes back.</summary>
        public static event Action<bool> InternetStatusChanged;

        public static GameConfig GameConfig { get; private set; }
        public static ClothesConfig ClothesConfig { get; private set; }

        /// <summary>Taken from the game config on loading.</summary>
        public static bool CheatsEnabled { get; set; }

        /// <summary>
        /// Reads the configs at once and then raises ConfigsLoaded.
        /// </summary>
        public static void LoadFromResouces()
        {
            GameConfig = JsonResource.Load<GameConfig>("Configs/GameConfig");
            ClothesConfig = JsonResource.Load<ClothesConfig>("Configs/ClothesConfig");
            CheatsEnabled = GameConfig.CheatsEnabled;
            ConfigsLoaded?.Invoke();
        }

        /// <summary>
        /// Reports the connection state; InternetStatusChanged is raised only when it differs from the last one.
        /// </summary>
        public static void SetInternetStatus(bool connected)
        {
            if (connected == internetConnected)
            {
                return;
            }

            internetConnected = connected;
            InternetStatusChanged?.Invoke(connected);
        }
    }
}
