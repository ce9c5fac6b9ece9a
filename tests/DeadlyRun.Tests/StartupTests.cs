/*
 * Covers application start-up and soft reset. StartScene0 clears AppController and AppConfig
 * static state by reflection. It then registers a scene-0 builder that creates the manager objects
 * and a reload button wired to ReloadCanvas, loads scene 0 and runs two frames. The soft reset
 * test triggers the reset either by the reload button after a refused log-in or by the connection
 * dropping and returning. It then checks which objects survive the scene reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DeadlyRun.Base.Store;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.PlayFabIntegration.Lobby;
using DeadlyRun.Queue;
using DeadlyRun.Tools;
using DeadlyRun.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UObject = UnityEngine.Object;

namespace DeadlyRun.Tests;

public class StartupTests : EngineTest
{
    /// <summary>
    /// Reassigned each time scene 0 is built, so it always points at the newest button.
    /// </summary>
    private Button reload;

    /// <summary>
    /// Counts its clear calls. The throwing variant checks that one failing singleton does not stop
    /// the rest from being cleared.
    /// </summary>
    private sealed class Probe(bool throws) : ISingleton
    {
        public int Cleared;
        public void RemoveInstanceReference() { Cleared++; if (throws) throw new InvalidOperationException(); }
    }

    /// <summary>
    /// An empty command, needed only to build an Executable.
    /// </summary>
    private sealed class Cmd : IExecutionCommand { }

    private void StartScene0()
    {
        // These statics outlive each test. Without the reset, earlier runs' singletons, event
        // handlers and reset flag would leak into this one.
        const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
        typeof(AppController).GetProperty("ConfigsLoaded").SetValue(null, false);
        typeof(AppController).GetField("Singletons", flags).SetValue(null, new List<ISingleton>());
        typeof(AppConfig).GetField("InternetStatusChanged", flags).SetValue(null, null);
        AppController.SoftResetExecuted = false;
        Engine.RegisterScene(0, () =>
        {
            new GameObject("AppController", typeof(AppController));
            new GameObject("PlayFabListeningController", typeof(PlayFabListeningController));
            new GameObject("PlayFabManager", typeof(PlayFabManager));
            new GameObject("Store", typeof(Store));
            new GameObject("Reporter", typeof(Reporter), typeof(ReporterGUI));
            new GameObject("NoInternetConnectionWindow", typeof(NoInternetConnectionWindow));
            var canvas = new GameObject("ReloadCanvas", typeof(ReloadCanvas));
            reload = new GameObject("ReloadButton", typeof(Button)).GetComponent<Button>();
            reload.transform.SetParent(canvas.transform, false);
            reload.onClick.AddListener(canvas.GetComponent<ReloadCanvas>().OnButtonClick);
        });
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.RunFrames(2);
    }

    private static void Connect(bool on)
    {
        // Runs a frame so the app's per-frame code can see the new reachability.
        Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Engine.RunFrame();
    }

    /// <summary>
    /// Logs the name, waits one frame, then logs the end, so the log shows the queue resuming the
    /// coroutine on a later frame.
    /// </summary>
    private static IEnumerator Step(List<string> log, string name)
    {
        log.Add(name);
        yield return null;
        log.Add(name + " end");
    }

    [Fact]
    public void AppStartLogsVersionLoadsConfigsAndRunsQueue()
    {
        StartScene0();
        Assert.Equal(new DateTime(2017, 8, 14, 16, 30, 0), VersionReader.CurrentVersionDateTime);
        Assert.Contains($"Current version date is: {VersionReader.CurrentVersionDateTime}", Engine.Logs);
        Assert.True(AppController.ConfigsLoaded);
        var app = AppController.Instance;
        Assert.NotNull(app.Injector);
        var log = new List<string>();
        // The enqueued step must start and finish within two frames.
        app.ExecutionQueue.Enqueue(new Executable(new Cmd(), Step(log, "a")));
        Engine.RunFrames(2);
        Assert.Equal(new[] { "a", "a end" }, log);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SoftResetKeepsSurvivorsAndReloadsScene0(bool byButton)
    {
        // Refused log-ins make the reload button appear. The flag is cleared right after start-up
        // so the log-in after the reset succeeds.
        PlayFab.PlayFabClientAPI.RefuseLogIns = byButton;
        StartScene0();
        PlayFab.PlayFabClientAPI.RefuseLogIns = false;
        // A long tween makes DOTween create its component, which must survive the reset.
        DG.Tweening.DOTween.To(() => 0f, v => { }, 1f, 100f);
        var tween = UObject.FindObjectOfType<DG.Tweening.Core.DOTweenComponent>();
        // All three objects are marked DontDestroyOnLoad, yet only Photon and the Facebook plugin
        // survive, while "Kept" is destroyed.
        GameObject photon = new GameObject("Photon", typeof(PhotonHandler)), fb = new GameObject("UnityFacebookSDKPlugin"), kept = new GameObject("Kept");
        new[] { photon, fb, kept }.ForEach(UObject.DontDestroyOnLoad);
        var (app, store, reporter) = (AppController.Instance, Store.Instance, UObject.FindObjectOfType<Reporter>());
        var (listening, lobby) = (UObject.FindObjectOfType<PlayFabListeningController>(), PlayFabLobbyController.Instance);
        var (bad, good) = (new Probe(true), new Probe(false));
        AppController.RegisterSingleton(bad);
        AppController.RegisterSingleton(good);
        Assert.True(PlayFabListeningController.Listen);

        Assert.Equal(byButton, reload.gameObject.activeInHierarchy);
        if (byButton)
        {
            reload.onClick.Invoke();
            Assert.True(app && !PlayFabListeningController.Listen);
        }
        else
        {
            // Losing the connection alone does not reset. The reset comes when it returns.
            Connect(false);
            Assert.False(AppController.SoftResetExecuted);
            Connect(true);
        }

        Assert.True(AppController.SoftResetExecuted);
        Assert.NotSame(lobby, PlayFabLobbyController.Instance);
        // Both probes are cleared once even though the first throws, and the exception is logged.
        Assert.Equal((1, 1), (bad.Cleared, good.Cleared));
        Assert.Contains("Exception while removing instance reference:", Engine.Logs);
        // Gives scene 0 time to reload.
        Engine.RunFrames(2);

        Assert.False(app || kept || listening);
        Assert.True(tween && photon && fb && reporter && store);
        Assert.Same(store, Store.Instance);
        // Store and Reporter survive and are not duplicated by the rebuilt scene.
        Assert.Single(UObject.FindObjectsOfType<Store>());
        Assert.Single(UObject.FindObjectsOfType<Reporter>());
        Assert.True(AppController.Instance && PlayFabListeningController.Listen && PlayFabManager.Instance.PlayFabId != null && !reload.gameObject.activeInHierarchy);
        // A second drop and reconnect resets again, so the reset message appears twice.
        Connect(false);
        Connect(true);
        Assert.Equal(2, Engine.Logs.FindAll(l => l == "Soft Resetting Application").Count);
    }
}
