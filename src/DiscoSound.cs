/*
 * Plays a disco track for a given time and lowers the mixer while it plays. Calling again while
 * the track is still playing only extends the end time. A fresh start plays from 1.8 s into the
 * clip and fades the volume in over 0.3 s. Update waits for the end time, then fades the track out
 * over 0.7 s, stops it and restores the mixer.
 */
using DeadlyRun.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class DiscoSound : MonoBehaviour
{
	[EditorAssigned]
	[SerializeField] private AudioSource discoSound;

	private float finishTime;

	public void PlayFor(float duration)
	{
		if (discoSound.isPlaying)
		{
			// Adds to the pending end time, so a 5 s call followed by a 3 s call keeps the track
			// going about 8 s in all.
			finishTime += duration;
		}
		else
		{
			discoSound.time = 1.8f;
			discoSound.Play();

			finishTime = Time.time + duration - 0.3f;

			DOVirtual.Float(0, 1, 0.3f, value => { discoSound.volume = value; });

            GameGlobalMonoBehaviour<MixerSettings>.Instance.FadeALittle(0.7f);
		}
	}

	private void Update()
	{
		if (Time.time < finishTime || !discoSound.isPlaying)
		{
			return;
		}

		// The fade starts once: the end time moves out of reach until the sound is started again.
		finishTime = float.MaxValue;
		DOVirtual.Float(1, 0, 0.7f, value => { discoSound.volume = value; })
				.OnComplete(discoSound.Stop);

        GameGlobalMonoBehaviour<MixerSettings>.Instance.FadeIn();
	}
}
