/*
 * Checks the sound components against simulated time advanced by Engine.RunSeconds. Sound<T> adds
 * T to an inactive GameObject and sets its private source fields by reflection. Only then does it
 * activate the object, so the component's start-up runs with its fields already wired. The first
 * source sits on the component's object, and the second sits on a separate "Loop" object with its
 * own volume.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests;

public class SoundTests : EngineTest
{
    private static void Run(float seconds) => Engine.RunSeconds(seconds);

    /// <summary>
    /// The clip is 30000 mono samples at 1000 Hz, so it lasts 30 seconds, longer than any test
    /// runs.
    /// </summary>
    private static AudioSource Source(GameObject go, float volume = 1)
    {
        var s = go.AddComponent<AudioSource>();
        (s.clip, s.volume) = (AudioClip.Create("clip", 30000, 1, 1000, false), volume);
        return s;
    }

    private static T Sound<T>(out AudioSource first, out AudioSource second, string firstField = "startSound",
        string secondField = "continuousSound", float volume = 1) where T : MonoBehaviour
    {
        var go = new GameObject();
        // Unity does not wake components on an inactive object, so wiring happens before
        // activation.
        go.SetActive(false);
        var sound = go.AddComponent<T>();
        Set(sound, firstField, first = Source(go));
        second = Source(new GameObject("Loop"), volume);
        // A null field name leaves the second source unwired.
        if (secondField != null) Set(sound, secondField, second);
        go.SetActive(true);
        return sound;
    }

    [Fact]
    public void CountdownSoundPlaysTickThenRun()
    {
        var sound = Sound<CountdownSound>(out var tick, out var run, "tickSound", "runSound");
        sound.PlayTick();
        Assert.True(tick.isPlaying && !run.isPlaying);
        sound.PlayRun();
        Assert.True(run.isPlaying);
    }

    [Fact]
    public void FishSoundPlaysStartAndIncomingOnlyOnce()
    {
        var sound = Sound<FishSound>(out var start, out var incoming, secondField: "incomingSound");
        sound.PlayStart();
        sound.PlayIncoming();
        Assert.True(start.isPlaying && incoming.isPlaying);
        // Once stopped, the incoming source is not restarted by a second PlayIncoming.
        incoming.Stop();
        sound.PlayIncoming();
        Assert.False(incoming.isPlaying);
    }

    [Fact]
    public void LegoPartSoundPlaysEveryClipOfItsList()
    {
        var sound = Sound<LegoPartSound>(out var start, out _, secondField: null);
        var clips = Enumerable.Range(0, 3).Select(i => AudioClip.Create("lego" + i, 100, 1, 1000, false)).ToList();
        Set(sound, "sounds", clips);
        // A fixed seed makes the 60 random picks repeatable. The clip names sort in creation
        // order, so the distinct picks must cover all three clips.
        Random.seed = 7;
        for (var i = 0; i < 60; i++) sound.Play();
        Assert.Equal(60, start.oneShots.Count);
        Assert.Equal(clips, start.oneShots.Distinct().OrderBy(c => c.name));
    }

    [Fact]
    public void MissileSoundStartsTheLoopLaterAndFadesItInToItsVolume()
    {
        var sound = Sound<MissileSound>(out var start, out var loop, volume: 0.6f);
        sound.Play();
        // The loop source has not started at 0.25 s. By 0.4 s it is playing and partway faded in.
        // By 0.6 s it has reached its 0.6 volume.
        Run(0.25f);
        Assert.True(start.isPlaying && loop.time == 0);
        Run(0.15f);
        Assert.True(loop.time > 0 && loop.volume is > 0.01f and < 0.55f);
        Run(0.2f);
        Assert.Equal(0.6f, loop.volume, 3);
    }

    [Fact]
    public void TobascoSoundFadesTheLoopInThenOut()
    {
        var sound = Sound<TobascoSound>(out var start, out var loop, volume: 0.8f);
        sound.PlayStart();
        // The timeline runs like this. At 0.25 s there is no loop yet. At 1 s the loop is at its
        // full 0.8. At 2.5 s it is fading out, and at 3 s it is silent. A second PlayStart fades
        // it back to 0.8 within 1 s.
        Run(0.25f);
        Assert.True(start.isPlaying && loop.time == 0);
        Run(0.75f);
        Assert.Equal(0.8f, loop.volume, 3);
        Run(1.5f);
        Assert.InRange(loop.volume, 0.01f, 0.79f);
        Run(0.5f);
        Assert.Equal(0, loop.volume, 3);
        sound.PlayStart();
        Run(1);
        Assert.Equal(0.8f, loop.volume, 3);
    }

    [Fact]
    public void SceneMusicMutesAllButTheCurrentTrack()
    {
        var go = new GameObject("Music");
        var tracks = new[] { Source(go), Source(go), Source(go) };
        // All three tracks are on the music's own object, and adding SceneMusic leaves every one
        // at volume 0.
        var music = go.AddComponent<SceneMusic>();
        Assert.All(tracks, t => Assert.Equal(0, t.volume));
        music.Play();
        Assert.Equal(new[] { 1f, 0, 0 }, tracks.Select(t => t.volume));
        // PlayNext moves the single unmuted track from the first source to the second and starts
        // it.
        music.PlayNext();
        Assert.Equal(new[] { 0, 1f, 0 }, tracks.Select(t => t.volume));
        Assert.True(tracks[1].isPlaying);
    }

    [Fact]
    public void DiscoSoundPlaysFromItsCueWithTheRestTurnedDownAndIsExtendedByPlaysMeanwhile()
    {
        // The music source lives on its own object at full volume. PlayFor(1) starts the disco
        // clip 1.8 s in and turns the music down to 0.7.
        Make<MixerSettings>();
        var music = Source(new GameObject("Music"));
        var sound = Make<DiscoSound>();
        var disco = Source(sound.gameObject);
        Set(sound, "discoSound", disco).PlayFor(1);
        Assert.True(disco.time == 1.8f && music.volume == 0.7f);
        Run(0.5f);
        Assert.Equal(1, disco.volume, 3);
        // A second PlayFor while playing extends the sound. It is still playing 1.1 s later, then
        // fades, then stops, and the music returns to 1.
        sound.PlayFor(1);
        Assert.True(disco.time > 2.2f);
        Run(1.1f);
        Assert.True(disco.isPlaying && music.volume == 0.7f);
        Run(0.45f);
        Assert.InRange(disco.volume, 0.05f, 0.8f);
        Run(1);
        Assert.False(disco.isPlaying);
        Assert.Equal(1, music.volume, 3);
    }
}
