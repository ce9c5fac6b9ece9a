namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>The Facebook sign-in window, which its message windows open over.</summary>
    public class FacebookWindow : Window
    {
        /// <summary>Shows the window again and makes it current, once a message over it is done.</summary>
        public void Restore()
        {
            Show();
        }
    }
}
