/*
 * Plays a countdown tick sound or a run sound, each from its own audio source.
 */
using JetBrains.Annotations;
using UnityEngine;

public class CountdownSound : MonoBehaviour
{
	[EditorAssigned]
	[SerializeField] private AudioSource tickSound;

	[EditorAssigned]
	[SerializeField] private AudioSource runSound;

	public void PlayTick()
	{
		tickSound?.Play();
	}

	public void PlayRun()
	{
		runSound?.Play();
	}
}
