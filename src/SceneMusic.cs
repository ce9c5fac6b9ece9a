/*
 * Keeps every AudioSource on this object muted except the current one. PlayNext moves to the next
 * source and does not wrap around, so advancing past the last source makes the list access throw.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

public class SceneMusic : MonoBehaviour
{
    private List<AudioSource> audio;
    private int               index = 0;

    private bool fadeIn;

    [UsedImplicitly]
    private void Awake()
    {
         audio = GetComponents<AudioSource>().ToList();
         audio.ForEach(x => x.volume = 0);
    }

    public void Play()
    {
        // Mutes all sources first so only the selected one is heard.
        audio.ForEach(x => x.volume = 0);
        audio[index].volume = 1;
        audio[index].Play();
        fadeIn = true;
    }

    public void PlayNext()
    {
        index++;
        Play();
    }


}
