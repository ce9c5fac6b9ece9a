/*
 * Tests AdController's video and interstitial ads against ad providers whose fill and next result
 * each test sets. A filled video shows at once and reports its result while Time.timeScale is 0,
 * and the scale is back at 1 after a frame. Interstitials load over frames and are asked for again
 * after each show. Counted shows add heatmap events tagged with their place.
 */
using System.Collections.Generic;
using DeadlyRun.Tools.Ads;
using FyberPlugin;
using UnityAnalyticsHeatmap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace DeadlyRun.Tests;

public class AdsTests : EngineTest
{
    private readonly List<ShowResult> results = new();

    /// <summary>
    /// Each test starts with both providers filling and finishing, an empty heatmap log and a new
    /// AdController, read through its static Video and Interstitial.
    /// </summary>
    public AdsTests()
    {
        // The last test's interstitial stays on Fyber's static events: it stops asking.
        (AdController.Interstitial as InterstitialAds)?.Disable();
        (Advertisement.Fill, Advertisement.NextResult, Fyber.Fill, Fyber.NextResult) = (true, ShowResult.Finished, true, AdStatus.Finished);
        HeatmapEvent.Sent.Clear();
        new AdController();
    }

    private static bool Sent(string name, string place) =>
        HeatmapEvent.Sent.Exists(e => e.Name == name && (string)e.Options["place"] == place);

    [Fact]
    public void AppStartMakesAds()
    {
        ((InterstitialAds)AdController.Interstitial).Disable();
        // Clearing the static Video by reflection lets the assertion show that creating
        // AppController makes a new one.
        typeof(AdController).GetProperty("Video").SetValue(null, null);
        new GameObject("AppController", typeof(AppController));
        Assert.NotNull(AdController.Video);
    }

    [Fact]
    public void VideoShowsWhenReadyAndReportsResultWhileGameSuspended()
    {
        var scale = -1f;
        AdController.Video.Show(r => { results.Add(r); scale = Time.timeScale; }, "chest");
        Assert.Equal(new[] { ShowResult.Finished }, results);
        // The callback saw timeScale 0, so the game stays suspended while the result is reported.
        // One frame later the scale is 1 again.
        Assert.Equal(0, scale);
        Assert.True(Sent("ShowVideoAd", "chest"));
        Engine.RunFrame();
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void VideoReportsSkippedOrFailedUncounted(ShowResult result)
    {
        Advertisement.NextResult = result;
        AdController.Video.Show(results.Add, "chest");
        Assert.Equal(new[] { result }, results);
        Assert.Empty(HeatmapEvent.Sent);
    }

    [Fact]
    public void VideoNotReadyShowsNothingAndResumes()
    {
        Advertisement.Fill = false;
        Assert.False(AdController.Video.IsAvailable);
        AdController.Video.Show(results.Add, "chest");
        Engine.RunFrame();
        Assert.Empty(results);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void InterstitialRequestsShowsWhenAvailableAndAsksAgain()
    {
        var ads = AdController.Interstitial;
        // Nothing is loaded before the first frame. Showing uses up the ad, and the next frame
        // loads another.
        Assert.False(ads.IsAvailable);
        Engine.RunFrame();
        Assert.True(ads.IsAvailable);
        ads.Show(results.Add, "menu");
        Assert.Equal(new[] { ShowResult.Finished }, results);
        Assert.True(Sent("ShowInterstitialAd", "menu"));
        Assert.False(ads.IsAvailable);
        Engine.RunFrame();
        Assert.True(ads.IsAvailable);
    }

    [Fact]
    public void InterstitialNotFilledFailsAndKeepsAsking()
    {
        Fyber.Fill = false;
        Engine.RunFrames(3);
        AdController.Interstitial.Show(results.Add, "menu");
        // Three frames without fill leave nothing to show, so Show reports Failed at once. The
        // next filled frame loads an ad.
        Assert.Equal(new[] { ShowResult.Failed }, results);
        Fyber.Fill = true;
        Engine.RunFrame();
        Assert.True(AdController.Interstitial.IsAvailable);
    }

    [Fact]
    public void InterstitialStopsWhenDisabled()
    {
        var ads = (InterstitialAds)AdController.Interstitial;
        Fyber.Fill = false;
        ads.Disable();
        Engine.RunFrame();
        Fyber.Fill = true;
        Engine.RunFrames(3);
        // Disabling before any frame stops requests for good. After three filled frames no ad is
        // loaded, and Show calls nothing back.
        Assert.False(ads.IsAvailable);
        ads.Show(results.Add, "menu");
        Assert.Empty(results);
    }
}
