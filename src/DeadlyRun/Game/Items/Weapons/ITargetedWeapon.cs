using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
    /// <summary>A weapon flying at a target, such as a missile; a component, gone once destroyed.</summary>
    public interface ITargetedWeapon
    {
        Transform transform { get; }
    }
}
