/*
 * Base for the player's state machine. Each state receives StartState, Update and EndState calls
 * with the controller, and Create maps a StateType, or its byte id, to a fresh instance. Equality
 * depends only on the concrete type, so two JumpState objects with different forces compare equal
 * and share a hash code. The == and != operators follow the same rule.
 */
using System;
using System.Collections.Generic;

namespace DeadlyRun.Game.Players.States
{
    public abstract class PlayerState : IEquatable<PlayerState>
    {
        private static Dictionary<byte, PlayerState> allStates;
        PlayerController player;

        public abstract StateType StateType { get; }


        /// <summary>
        /// Reads the player saved by StartState, so a subclass that overrides StartState must call
        /// the base version before this is read.
        /// </summary>
        public virtual float HorizontalSpeed { get { return player.CurrentHorizontalSpeed; } }
        public bool Equals(PlayerState other)
        {
            // The object overload checks for null first, but this overload reads other.GetType()
            // directly.
            return (other.GetType() == GetType());
        }

        public virtual void Update(PlayerController player) { }
        public virtual void StartState(PlayerController player)
        {
            this.player = player;
        }
        public virtual bool EndState(PlayerController player) { return true; }

        public static PlayerState GetStateById(byte id)
        {
            // The byte is cast straight to StateType, and an id with no matching case makes Create
            // throw.
            return Create((StateType)id);
        }

        public static PlayerState Create(StateType type)
        {
            switch (type)
            {
                case StateType.IdleState:
                    return new IdleState();
                case StateType.RunState:
                    return new RunState();
                case StateType.JumpState:
                    return new JumpState();
                case StateType.FallState:
                    return new FallState();
                case StateType.PrepareState:
                    return new PrepareState();
                case StateType.FinishState:
                    return new FinishState();
                case StateType.HangState:
                    return new HangState();
                case StateType.Disabled:
                    return new DisabledState();
                case StateType.DanceState:
                    return new DanceState();
                default:
                    throw new Exception("No such id of state.");
            }
        }
        public static PlayerState Jump(float forceX, bool canDouble = true, bool oneTimeImpulse = false)
        {
            return new JumpState(forceX, canDouble, oneTimeImpulse);
        }
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((PlayerState)obj);
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }

        public static bool operator ==(PlayerState left, PlayerState right)
        {
            // object.Equals(a, b) is true for two nulls and false when only one is null. Otherwise
            // it calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(PlayerState left, PlayerState right)
        {
            return !Equals(left, right);
        }
    }
}
