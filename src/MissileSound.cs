/*
 * Plays the launch sound. After 0.3 s it starts the loop and fades the loop's volume from zero
 * back up to its previous level over 0.2 s.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class MissileSound : MonoBehaviour
{
	[EditorAssigned]
	[SerializeField] private AudioSource startSound;

	[EditorAssigned]
	[SerializeField] private AudioSource continuousSound;

	public void Play()
	{
		startSound.Play();

		var delay = 0.3f;
		// Read before the fade so the fade ends at the volume the source already had.
		var targetVolume = continuousSound.volume;

		DOVirtual.Float(0, targetVolume, 0.2f, value => { continuousSound.volume = value; })
				.SetDelay(delay);

		continuousSound.PlayDelayed(delay);
	}
}
