/*
 * Holds the tuning numbers a player prefab serializes, and maps each PlayerParam to its field so
 * PlayerController reads them by param.
 */
using System;
using DeadlyRun.Configs;

namespace DeadlyRun.Game.Players
{
    /// <summary>
    /// The player's value of each PlayerParam, as its prefab sets them.
    /// </summary>
    [Serializable]
    public class PlayerValues
    {
        public float Speed = 6.5f, Acceleration = 5f, Jump = 8f, RecoveryTime = 2f, SlideDistance = 2f;

        /// <summary>
        /// Any other PlayerParam throws; Jump's default of 8 is the upward speed MakeJump sets.
        /// </summary>
        public float Get(PlayerParam param) => param switch
        {
            PlayerParam.Speed => Speed,
            PlayerParam.Acceleration => Acceleration,
            PlayerParam.Jump => Jump,
            PlayerParam.RecoveryTime => RecoveryTime,
            PlayerParam.SlideDistance => SlideDistance,
            _ => throw new ArgumentOutOfRangeException(nameof(param))
        };
    }
}
