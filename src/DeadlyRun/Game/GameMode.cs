using DeadlyRun.Analytics;

namespace DeadlyRun.Game
{
    /// <summary>The kind of race the menu is set up for.</summary>
    public abstract class GameMode
    {
        public abstract RaceType RaceType { get; }

        /// <summary>Whether the weapon lottery rerolls without paying.</summary>
        public virtual bool RerollsAreFree => false;
    }

    /// <summary>An online race with strangers.</summary>
    public class RaceMode : GameMode
    {
        public override RaceType RaceType => RaceType.Multi;
    }

    /// <summary>The arena, entered for a ticket or coins.</summary>
    public class ArenaMode : GameMode
    {
        public override RaceType RaceType => RaceType.Arena;
    }

    /// <summary>A race in a friends lobby; nothing is at stake, so rerolls are free.</summary>
    public class FriendsMode : GameMode
    {
        public override RaceType RaceType => RaceType.Friends;
        public override bool RerollsAreFree => true;
    }
}
