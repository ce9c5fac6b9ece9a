using UnityEngine;

namespace DeadlyRun.UI.States
{
    /// <summary>
    /// A state of the menu's Animator: StartState runs when the Animator enters it, OnStateExit when it leaves.
    /// </summary>
    public abstract class ScreenState : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => StartState();

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => OnStateExit();

        protected virtual void StartState()
        {
        }

        public virtual void OnStateExit()
        {
        }
    }
}
