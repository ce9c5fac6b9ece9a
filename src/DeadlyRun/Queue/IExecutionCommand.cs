namespace DeadlyRun.Queue
{
    /// <summary>
    /// A command that ExecutionQueue runs; its fields get their dependencies from MassInjector before it runs.
    /// </summary>
    public interface IExecutionCommand
    {
    }
}
