using System;

namespace DeadlyRun.Configs
{
    public static class PlayerParamExtensions
    {
        /// <summary>The localization key of the parameter's description.</summary>
        public static string Description(this PlayerParam param)
        {
            switch (param)
            {
                case PlayerParam.Speed:
                    return "Run speed";
                case PlayerParam.Acceleration:
                    return "Acceleration";
                case PlayerParam.Jump:
                    return "Jump height";
                case PlayerParam.RecoveryTime:
                    return "Recovery time";
                case PlayerParam.SlideDistance:
                    return "Slide distance";
                default:
                    throw new ArgumentOutOfRangeException(nameof(param), param, null);
            }
        }

        /// <summary>
        /// Which way an improvement moves the parameter: 1 when more is better, -1 when less is (a shorter recovery
        /// or slide after a fall).
        /// </summary>
        public static int Sign(this PlayerParam param)
        {
            return param == PlayerParam.RecoveryTime || param == PlayerParam.SlideDistance ? -1 : 1;
        }
    }
}
