using System;
using System.Threading.Tasks;

namespace DeadlyRun.PlayFabIntegration.PlayFabMessaging
{
    /// <summary>A message the player accepts or turns down, such as an invitation.</summary>
    public interface IVerifyMessage
    {
        event Action OnAccept;

        /// <summary>Raised when the message is turned down or withdrawn.</summary>
        event Action OnDiscard;

        /// <summary>Takes the message up.</summary>
        Task Accept();

        /// <summary>Turns the message down.</summary>
        Task Denial();
    }
}
