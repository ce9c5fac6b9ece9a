namespace DeadlyRun.Game.Players.States
{
    /// <summary>
    /// The kind of a PlayerState; a byte, so it travels as a state's id.
    /// </summary>
    public enum StateType : byte
    {
        IdleState,
        RunState,
        JumpState,
        FallState,
        PrepareState,
        FinishState,
        HangState,
        Disabled,
        DanceState
    }
}
