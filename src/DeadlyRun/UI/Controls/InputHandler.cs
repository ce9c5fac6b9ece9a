/*
 * Holds at most one pending jump command set by UI events until the game polls it.
 */
using DeadlyRun.Game.Players.Commands;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DeadlyRun.UI.Controls
{
    public class InputHandler : CommandHandler
    {
        private Command currentCommand;

        /// <summary>
        /// Returns the pending command once and clears it, so each press is handled one time. A
        /// second event before the poll replaces the first.
        /// </summary>
        public override Command HandleInput()
        {
            var command = currentCommand;
            if (command != null) 
                currentCommand = null;
            return command;
        }

        public void Jump()
        {
        }

        public void JumpBegin()
        {
            currentCommand = new JumpBeginCommand();
        }

        public void JumpEnd()
        {
            currentCommand = new JumpEndCommand();
        }
    }
}
