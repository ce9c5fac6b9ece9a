using DeadlyRun.Utils;

namespace DeadlyRun.Base.Store
{
    /// <summary>
    /// The in-app purchase store's object. AppController.SoftReset keeps it and its instance reference.
    /// </summary>
    public class Store : GameGlobalMonoBehaviour<Store>
    {
    }
}
