namespace DeadlyRun.Configs
{
    /// <summary>
    /// A change a booster or weapon makes to one of the player's parameters, in percent; which way it goes is the
    /// parameter's Sign.
    /// </summary>
    public class Effect
    {
        public Effect(PlayerParam parameter, float value)
        {
            Parameter = parameter;
            Value = value;
        }

        public PlayerParam Parameter { get; }

        /// <summary>The size of the change in percent.</summary>
        public float Value { get; }
    }
}
