namespace DeadlyRun.Quests
{
    /// <summary>A quest: its description, and how far the player has got toward its goal.</summary>
    public class Quest
    {
        public Quest(string description, int progress, int goal)
        {
            Description = description;
            Progress = progress;
            Goal = goal;
        }

        /// <summary>A localization key.</summary>
        public string Description { get; }
        public int Progress { get; }
        public int Goal { get; }
    }
}
