using System;
using DeadlyRun;
using DeadlyRun.Base.Store;
using DeadlyRun.PlayFabIntegration;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part only. It builds scene 0 as the scene file would hold it, runs frames
/// through the engine stand-in's loop, and prints the log as it goes.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.RegisterScene(0, BuildStartScene);
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.RunSeconds(1);

        Console.WriteLine("-- the connection drops and comes back --");
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.RunSeconds(1);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.RunSeconds(1);

        Console.WriteLine($"-- {Time.frameCount} frames run; configs loaded: {AppController.ConfigsLoaded}, soft reset: {AppController.SoftResetExecuted} --");
    }

    /// <summary>Scene 0: the app controller, the back-end session, the log viewer, the store, the camera and the start-up windows.</summary>
    private static void BuildStartScene()
    {
        new GameObject("AppController").AddComponent<AppController>();
        new GameObject("PlayFabListeningController").AddComponent<PlayFabListeningController>();
        new GameObject("PlayFabManager").AddComponent<PlayFabManager>();
        new GameObject("MixerSettings").AddComponent<MixerSettings>();
        new GameObject("Store").AddComponent<Store>();
        new GameObject("Reporter", typeof(Reporter), typeof(ReporterGUI));
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        new GameObject("NoInternetConnectionWindow").AddComponent<NoInternetConnectionWindow>();

        var reload = new GameObject("ReloadCanvas", typeof(ReloadCanvas));
        var button = new GameObject("ReloadButton", typeof(Button));
        button.transform.SetParent(reload.transform, false);
        button.GetComponent<Button>().onClick.AddListener(reload.GetComponent<ReloadCanvas>().OnButtonClick);
    }
}
