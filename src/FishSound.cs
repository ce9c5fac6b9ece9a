/*
 * Plays a start sound on every call, but plays the incoming sound only on the first call for each
 * component instance.
 */
using JetBrains.Annotations;
using UnityEngine;

public class FishSound : MonoBehaviour
{
	[EditorAssigned]
	[SerializeField] private AudioSource startSound;

	[EditorAssigned]
	[SerializeField] private AudioSource incomingSound;

	private bool playedIncoming;

	public void PlayStart()
	{
		startSound.Play();
	}

	public void PlayIncoming()
	{
		if (playedIncoming)
		{
			return;
		}

		playedIncoming = true;
		incomingSound.Play();
	}
}
