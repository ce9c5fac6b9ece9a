/*
 * Fires the Start trigger on the Animator of its own object.
 */
using UnityEngine;

public class Referee : MonoBehaviour
{
	public void Countdown()
	{
		GetComponent<Animator>().SetTrigger("Start");
	}
}
