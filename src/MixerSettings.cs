using System.Collections.Generic;
using DeadlyRun.Utils;
using UnityEngine;

/// <summary>
/// Turns the game's audio down while a special track plays. It scales the volume of every active AudioSource in
/// the scene and gives each its own volume back on FadeIn; a source that tweens its own volume (the disco one) keeps
/// overriding it.
/// </summary>
public class MixerSettings : GameGlobalMonoBehaviour<MixerSettings>
{
    private readonly Dictionary<AudioSource, float> fullVolumes = new Dictionary<AudioSource, float>();

    /// <summary>
    /// Sets each source to the fraction of its full volume.
    /// </summary>
    public void FadeALittle(float fraction)
    {
        foreach (var source in FindObjectsOfType<AudioSource>())
        {
            if (!fullVolumes.ContainsKey(source))
            {
                fullVolumes[source] = source.volume;
            }

            source.volume = fullVolumes[source] * fraction;
        }
    }

    public void FadeIn()
    {
        foreach (var pair in fullVolumes)
        {
            if (pair.Key != null)
            {
                pair.Key.volume = pair.Value;
            }
        }

        fullVolumes.Clear();
    }
}
