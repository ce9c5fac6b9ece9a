namespace DeadlyRun.PlayFabIntegration.PlayFabMessaging
{
    /// <summary>A message to the player, listed in the messages panel.</summary>
    public class PlayFabMessage
    {
        public PlayFabMessage(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
