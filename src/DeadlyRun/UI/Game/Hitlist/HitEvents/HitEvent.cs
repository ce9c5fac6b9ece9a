using UnityEngine;

namespace DeadlyRun.UI.Game.Hitlist.HitEvents
{
    /// <summary>One line of the hit list: who did it, to whom (null when to no one), and its icon.</summary>
    public class HitEvent
    {
        public HitEvent(string actor, string target, Sprite icon)
        {
            Actor = actor;
            Target = target;
            Icon = icon;
        }

        public string Actor { get; }
        public string Target { get; }
        public Sprite Icon { get; }
    }
}
