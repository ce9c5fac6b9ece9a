/*
 * Plays fall, land and eat sounds, each a random clip from its own list, on three audio sources of
 * the same object. Awake assigns the sources in their component order, so the object needs at
 * least three. The land and eat sounds are skipped while their source is still playing, but fall
 * sounds can overlap.
 */
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Tools;
using JetBrains.Annotations;
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
	private AudioSource fallSound;
	private AudioSource landSound;
	private AudioSource eatSound;

	[EditorAssigned]
	[SerializeField] private List<AudioClip> fallClips;

	[EditorAssigned]
	[SerializeField] private List<AudioClip> landClips;

	[EditorAssigned]
	[SerializeField] private List<AudioClip> eatClips;

	[UsedImplicitly]
	private void Awake()
	{
		var components = GetComponents<AudioSource>().ToList();
		fallSound = components[0];
		landSound = components[1];
		eatSound = components[2];
	}

	public void PlayFall()
	{
		fallSound.PlayOneShot(fallClips.RandomElement());
	}

	public void PlayLand()
	{
		if (landSound.isPlaying)
		{
			return;
		}

		// Played at half volume.
		landSound.PlayOneShot(landClips.RandomElement(), 0.5f);
	}

	public void PlayEat()
	{
		if (eatSound.isPlaying)
		{
			return;
		}

		eatSound.PlayOneShot(eatClips.RandomElement());
	}
}
