namespace DeadlyRun.Utils
{
    /// <summary>
    /// A singleton whose static instance reference AppController.SoftReset can drop, so the reloaded scene makes a
    /// fresh one.
    /// </summary>
    public interface ISingleton
    {
        void RemoveInstanceReference();
    }
}
