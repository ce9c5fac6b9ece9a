/*
 * Plays a start sound, then after 0.3 s starts a loop. The loop fades up to its stored volume over
 * 0.2 s and fades to zero over 0.5 s starting 2.3 s after the call. Both fade callbacks skip the
 * source once it has been destroyed.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class TobascoSound : MonoBehaviour
{
	[EditorAssigned]
	[SerializeField] private AudioSource startSound;

	[EditorAssigned]
	[SerializeField] private AudioSource continuousSound;

	/// <summary>The loop's volume as set in the editor, which the fade-out leaves at zero.</summary>
	private float targetVolume;

	private void Awake()
	{
		targetVolume = continuousSound.volume;
	}

	public void PlayStart()
	{
		startSound.Play();

		var delay = 0.3f;

		DOVirtual.Float(0, targetVolume,
						0.2f, value =>
						{
							if (continuousSound)
							{
								continuousSound.volume = value;
							}
						})
				.SetDelay(delay);

		DOVirtual.Float(targetVolume, 0,
						0.5f, value =>
						{
							if (continuousSound)
							{
								continuousSound.volume = value;
							}
						})
				.SetDelay(delay + 2);

		continuousSound.PlayDelayed(delay);
	}
}
