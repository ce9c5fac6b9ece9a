using System.Diagnostics;
using DeadlyRun.Game.Players;
using DeadlyRun.Tools;
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// Boost button: slides in when the stomach holds something and eating is allowed, slides out
    /// while eating is blocked, and the brain animation follows fullness 1 to 3.
    /// </summary>
    public class RunButton : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private Animator brainAnimator;

        private const string AnimationTrigger1 = "Boost1";
        private const string AnimationTrigger2 = "Boost2";
        private const string AnimationTrigger3 = "Boost3";
        private const string DefaultState = "BrainButtonAnimation";

        /// <summary>
        /// Starts true so that Deactivate in Start actually slides the button out.
        /// </summary>
        private bool active = true;

        private PlayerController player;

        private RectTransform rect;

        /// <summary>
        /// True between UnableToEat and AbleToEat; fullness changes do not bring the button back
        /// then.
        /// </summary>
        private bool running;

        [UsedImplicitly]
        public void OnClick()
        {
            // Needs Subscribe to have set the player first.
            player.EmptyStomach();
        }

        public void Start()
        {
            rect = GetComponent<RectTransform>();

            // Slides 500 units left of the editor position, which is therefore the shown position.
            Deactivate();
        }

        public void Subscribe(PlayerController player)
        {
            this.player = player;

            // Each call adds the handlers again.
            player.Stomach.AbleToEat += StomachOnAbleToEat;
            player.Stomach.UnableToEat += StomachOnUnableToEat;
            player.Stomach.StomachFullnessChanged += OnStomachFullnessChanged;
        }

        private void OnStomachFullnessChanged(int count)
        {
            if (count == 0)
            {
                // Zero plays the idle state directly instead of going through a trigger.
                brainAnimator.Play(DefaultState);
            }
            else
            {
                SetStateTo(count);
            }

            // Falling to zero never hides the button; only UnableToEat does.
            if (count > 0 && !running)
            {
                Activate();
            }
        }

        private void SetStateTo(int count)
        {
            // One trigger is set and the others reset so a stale trigger cannot fire a later
            // transition. Counts above 3 change nothing.
            switch (count)
            {
                case 1:
                    brainAnimator.SetTrigger(AnimationTrigger1);
                    brainAnimator.ResetTrigger(AnimationTrigger2);                    
                    brainAnimator.ResetTrigger(AnimationTrigger3);
                    break;
                case 2:
                    brainAnimator.ResetTrigger(AnimationTrigger1);
                    brainAnimator.SetTrigger(AnimationTrigger2);
                    brainAnimator.ResetTrigger(AnimationTrigger3);
                    break;
                case 3:
                    brainAnimator.ResetTrigger(AnimationTrigger1);
                    brainAnimator.ResetTrigger(AnimationTrigger2);
                    brainAnimator.SetTrigger(AnimationTrigger3);
                    break;
            }
        }

        private void StomachOnUnableToEat()
        {
            running = true;

            Deactivate();
        }

        private void StomachOnAbleToEat()
        {
            running = false;

            if (player.Stomach.Count > 0)
            {
                Activate();
            }
        }

        public void Activate()
        {
            // The guard keeps the 500-unit offset from stacking on repeated calls.
            if (active)
            {
                return;
            }

            active = true;

            // Ends any running slide first so the new target is taken from the settled position,
            // not mid-move.
            transform.DOComplete();

            transform
                .DOLocalMoveX(transform.localPosition.x + 500, 0.7f)
                .SetEase(Ease.OutQuart)
                .timeScale = 1f / Time.timeScale;
        }

        public void Deactivate()
        {
            if (!active)
            {
                return;
            }

            active = false;

            transform.DOComplete();

            transform
                .DOLocalMoveX(transform.localPosition.x - 500, 0.7f)
                .SetEase(Ease.OutQuart)
                .timeScale = 1f / Time.timeScale;
        }

        [Conditional("UNITY_EDITOR")]
        private void Update()
        {
#if UNITY_EDITOR
            // In the editor, Left Shift acts as a click.
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                OnClick();
            }
#endif
        }
    }
}
