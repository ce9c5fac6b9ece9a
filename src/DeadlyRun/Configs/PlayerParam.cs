namespace DeadlyRun.Configs
{
    /// <summary>
    /// The player's parameters, read through PlayerController.Values.
    /// </summary>
    public enum PlayerParam
    {
        /// <summary>Run speed, units per second.</summary>
        Speed,

        /// <summary>How fast the run speed is reached, units per second squared.</summary>
        Acceleration,

        /// <summary>Upward speed a jump starts with.</summary>
        Jump,

        /// <summary>Seconds a fallen player lies before running again.</summary>
        RecoveryTime,

        /// <summary>How far a fallen player slides.</summary>
        SlideDistance
    }
}
