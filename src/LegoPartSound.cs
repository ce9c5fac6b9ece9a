/*
 * Plays one clip, picked at random from the list, as a one-shot on a single audio source.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

public class LegoPartSound : MonoBehaviour
{
	[EditorAssigned]
	[SerializeField] private AudioSource startSound;

	[EditorAssigned]
	[SerializeField] private List<AudioClip> sounds;

	public void Play()
	{
		// The integer Random.Range excludes its upper bound, so any index from 0 to Count − 1 can
		// be picked.
		startSound.PlayOneShot(sounds[Random.Range(0, sounds.Count)]);
	}
}
