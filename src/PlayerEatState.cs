/*
 * When the animator enters this state, plays the eat sound through the PlayerSounds component on
 * the animator's object or one of its parents.
 */
using UnityEngine;

public class PlayerEatState : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponentInParent<PlayerSounds>().PlayEat();
	}
}
