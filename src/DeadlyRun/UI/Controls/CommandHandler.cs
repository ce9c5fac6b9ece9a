/*
 * Base for components that turn player input into Command objects.
 */
using DeadlyRun.Game.Players.Commands;
using UnityEngine;

namespace DeadlyRun.UI.Controls
{
    public abstract class CommandHandler : MonoBehaviour
    {
        /// <summary>
        /// Returns the next command to run, or null if there is none.
        /// </summary>
        public abstract Command HandleInput();
    }
}
