using System;
using System.Collections.Generic;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.UI.Controls;
using UnityEngine;

namespace DeadlyRun.Game.Players
{
    /// <summary>
    /// The player in a race. Each frame it carries out its CommandHandler's command and updates its PlayerState;
    /// the states move it along x, and its own simple physics moves it along y: gravity in the air after a jump,
    /// until it lands back on the height it jumped from.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        private const float Gravity = 25f;
        private const float ItemTime = 3f;
        private const float BoostFactor = 1.5f;
        private const int StomachCapacity = 3;

        /// <summary>The player's input: the InputHandler for the local player.</summary>
        [SerializeField] private CommandHandler commandHandler;
        [SerializeField] private PlayerValues values = new PlayerValues();

        /// <summary>When each active item ends.</summary>
        private readonly Dictionary<PlayerItemType, float> activeItems = new Dictionary<PlayerItemType, float>();
        private bool physicsEnabled = true;
        private bool airborne;
        private bool canDoubleJump;
        private float groundY;
        private float boostEnd;

        public event Action PlayerJumped;

        /// <summary>Raised on a fall with whether an obstacle caused it.</summary>
        public event Action<bool> OnFall;

        /// <summary>Raised on a respawn with the positions from and to.</summary>
        public event Action<Vector3, Vector3> Respawning;

        public PlayerState CurrentState { get; private set; }
        public PlayerAnimator Animator { get; private set; }
        public Stomach Stomach { get; private set; }
        public PlayerValues Values => values;
        public Skeleton Skeleton => GetComponentInChildren<Skeleton>();
        public bool IsControlledByLocalPlayer => commandHandler is InputHandler;

        /// <summary>The back end's record of the player who controls it; null when unknown.</summary>
        public PlayFabFriend User { get; set; }

        /// <summary>x is the run (or slide) speed; y is the vertical speed in the air.</summary>
        public Vector3 CurrentSpeed { get; set; }
        public float CurrentHorizontalSpeed => CurrentSpeed.x;

        /// <summary>Asks for the player's position to be synced exactly (standing still).</summary>
        public bool NeedsPerfectSync { get; set; }

        /// <summary>Whether the race still follows this player.</summary>
        public bool ShouldTrack { get; set; } = true;

        /// <summary>Time.time of the last respawn.</summary>
        public float RespawnStartTime { get; private set; }

        private void Awake()
        {
            Animator = new PlayerAnimator(GetComponentInChildren<Animator>());
            Stomach = new Stomach(StomachCapacity);
            // The count only rises when an item is eaten.
            Stomach.StomachFullnessChanged += count => { if (count > 0) Animator.Eat(); };
            ChangeState(new PrepareState());
        }

        private void Update()
        {
            var command = commandHandler ? commandHandler.HandleInput() : null;
            if (command != null)
            {
                HandleCommand(command);
            }

            CurrentState.Update(this);

            if (!Stomach.CanEat && Time.time >= boostEnd)
            {
                Stomach.SetAbleToEat(true);
            }

            if (physicsEnabled && airborne)
            {
                Fly();
            }
        }

        /// <summary>
        /// Leaves the current state for the given one, unless it is of the same type or the current state's
        /// EndState refuses; true when the state changed.
        /// </summary>
        public bool ChangeState(PlayerState state)
        {
            if (state == CurrentState || CurrentState != null && !CurrentState.EndState(this))
            {
                return false;
            }

            CurrentState = state;
            state.StartState(this);
            return true;
        }

        /// <summary>
        /// RunCommand runs; JumpBeginCommand jumps from a run, or jumps again in the air once; JumpEndCommand
        /// ends the jump's force.
        /// </summary>
        public void HandleCommand(Command command)
        {
            switch (command)
            {
                case RunCommand _:
                    ChangeState(new RunState());
                    break;
                case JumpBeginCommand _ when CurrentState is RunState:
                    ChangeState(PlayerState.Jump(CurrentHorizontalSpeed));
                    break;
                case JumpBeginCommand _ when CurrentState is JumpState && canDoubleJump:
                    Animator.Jump();
                    MakeJump(false);
                    break;
                case JumpEndCommand _:
                    (CurrentState as JumpState)?.EndForce();
                    break;
            }
        }

        /// <summary>Speeds up toward the run speed (faster while boosting) and runs on at it.</summary>
        public void MoveUpdate()
        {
            var speed = Values.Get(PlayerParam.Speed) * (Stomach.CanEat ? 1f : BoostFactor);
            var x = Mathf.MoveTowards(CurrentSpeed.x, speed, Values.Get(PlayerParam.Acceleration) * Time.deltaTime);
            CurrentSpeed = new Vector3(x, CurrentSpeed.y);
            TranslateX(x);
        }

        /// <summary>Sends the player up at the jump speed; canDouble allows one more jump before landing.</summary>
        public void MakeJump(bool canDouble)
        {
            if (!airborne)
            {
                groundY = transform.position.y;
                airborne = true;
            }

            canDoubleJump = canDouble;
            CurrentSpeed = new Vector3(CurrentSpeed.x, Values.Get(PlayerParam.Jump));
            PlayerJumped?.Invoke();
        }

        /// <summary>The held jump's force: takes half of this frame's gravity away.</summary>
        public void ContinueJump()
        {
            CurrentSpeed += Vector3.up * (Gravity / 2 * Time.deltaTime);
        }

        /// <summary>Moves the player along x at forceX units per second for this frame.</summary>
        public void TranslateX(float forceX)
        {
            transform.Translate(forceX * Time.deltaTime, 0f, 0f);
        }

        /// <summary>Off, the player's physics leaves its height alone.</summary>
        public void SetPhysicsEnabled(bool enabled)
        {
            physicsEnabled = enabled;
        }

        /// <summary>Knocks the player down unless it is immortal or can't leave its state; raises OnFall.</summary>
        public void Fall(bool isObstacle)
        {
            if (!IsActive(PlayerItemType.ImmortalModfier) && ChangeState(new FallState { IsObstacleCaused = isObstacle }))
            {
                OnFall?.Invoke(isObstacle);
            }
        }

        /// <summary>Puts the player, standing still, at the position to wait in IdleState; raises Respawning.</summary>
        public void RespawnTo(Vector3 position)
        {
            var from = transform.position;
            transform.position = position;
            CurrentSpeed = Vector3.zero;
            airborne = false;
            RespawnStartTime = Time.time;
            ChangeState(new IdleState());
            Respawning?.Invoke(from, position);
        }

        /// <summary>Turns the stomach into a boost of one second per item; eating is blocked until it ends.</summary>
        public void EmptyStomach()
        {
            if (Stomach.Count == 0 || !Stomach.CanEat)
            {
                return;
            }

            boostEnd = Time.time + Stomach.Count;
            Stomach.ResetStomach();
            Stomach.SetAbleToEat(false);
        }

        /// <summary>Starts the item for ItemTime seconds.</summary>
        public void UseWeapon(PlayerItemType type)
        {
            activeItems[type] = Time.time + ItemTime;
        }

        /// <summary>Ends every active item at once; the flag (a fall passes true) changes nothing here.</summary>
        public void ResetActiveItems(bool force)
        {
            activeItems.Clear();
        }

        private bool IsActive(PlayerItemType type) => activeItems.TryGetValue(type, out var end) && Time.time < end;

        /// <summary>Gravity in the air; landing ends a jump in a run.</summary>
        private void Fly()
        {
            CurrentSpeed += Vector3.down * (Gravity * Time.deltaTime);
            var position = transform.position + Vector3.up * (CurrentSpeed.y * Time.deltaTime);
            if (position.y > groundY)
            {
                transform.position = position;
                return;
            }

            transform.position = new Vector3(position.x, groundY, position.z);
            CurrentSpeed = new Vector3(CurrentSpeed.x, 0f);
            airborne = false;
            if (CurrentState is JumpState)
            {
                ChangeState(new RunState());
            }
        }
    }
}
