namespace DeadlyRun.Core.Players
{
    /// <summary>
    /// A snapshot of the player's exp: the total, the level it gives (from 1) and that level's bounds in total exp.
    /// Each level takes 100 exp more than the one before: level 1 spans 0..100, level 2 100..300, level 3 300..600.
    /// </summary>
    public class ExpInfo
    {
        public ExpInfo(int exp)
        {
            ExpValue = exp;
            Level = 1;
            while (BoundOf(Level + 1) <= exp)
            {
                Level++;
            }
        }

        public int ExpValue { get; }
        public int Level { get; }
        public int LevelLowerBound => BoundOf(Level);
        public int LevelUpperBound => BoundOf(Level + 1);

        private static int BoundOf(int level) => 50 * level * (level - 1);
    }
}
