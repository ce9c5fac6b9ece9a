/*
 * Sends heatmap analytics events for the local player's jumps, falls, respawns and running. Start
 * checks for a PlayerController and subscribes to its events, and OnDestroy removes those
 * subscriptions. Update sends a throttled Run event. In each heatmap point, x and y are the
 * player's position and z carries a speed value rather than depth.
 */
using System.Collections.Generic;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.States;
using DeadlyRun.UI.Game;
using UnityEngine;

public class HeatmapCollector : MonoBehaviour
{
    private string           currentSceneName;
    private bool             isBot;
    private PlayerController player;
    /// <summary>
    /// Minimum number of seconds between two Run events.
    /// </summary>
    private float timeBetweenRunEvents = 1.0f;
    private float timeOfLastRunEvent;
    private float totalSpeedChangeDelta;

    // Use this for initialization
    private void Start ()
    {
        player = GetComponent<PlayerController>();
        // Without a PlayerController there is nothing to record, so the component removes itself.
        if (!player)
        {
            Debug.LogError("No player controller on gameobject with heatmap collector. Will not collect data.");
            Destroy(this);
            return;
        }

        // Only the locally controlled player is tracked; for any other player the component
        // removes itself.
        if (!player.IsControlledByLocalPlayer)
        {
            Destroy(this);
            return;
        }

        currentSceneName = GameSceneController.Instance.LoadedLevel;
        player.PlayerJumped += PlayerOnPlayerJumped;
        player.OnFall += PlayerOnFall;
        player.Respawning += PlayerOnRespawning;
    }

    private void OnDestroy()
    {
        // Guards against the case where no PlayerController was found.
        if (!player)
        {
            return;
        }

        // Removing handlers that were never added is harmless, so this also runs when Start
        // destroyed the component after the local-player check.
        player.PlayerJumped -= PlayerOnPlayerJumped;
        player.OnFall -= PlayerOnFall;
        player.Respawning -= PlayerOnRespawning;
    }

    private void PlayerOnRespawning(Vector3 from, Vector3 to)
    {
        // The from point and the to point both carry the same current horizontal speed in z.
        var fromVector = new Vector3(from.x, from.y, player.CurrentSpeed.x);
        var toVector = new Vector3(to.x, to.y, player.CurrentSpeed.x);
        UnityAnalyticsHeatmap.HeatmapEvent.Send("Respawning", fromVector, Time.timeSinceLevelLoad, new Dictionary<string, object>
        {
            { "level", currentSceneName },
        });
        // A respawn produces two events: one at the position left and one at the position reached.
        UnityAnalyticsHeatmap.HeatmapEvent.Send("Respawned", toVector, Time.timeSinceLevelLoad, new Dictionary<string, object>
        {
            { "level", currentSceneName },
        });
        DeadlyRun.Analytics.An.Respawn();
    }

    private void PlayerOnFall(bool isObstacle)
    {
        var vector = new Vector3(player.transform.position.x, player.transform.position.y, player.CurrentSpeed.x);
        UnityAnalyticsHeatmap.HeatmapEvent.Send("Fall", vector, Time.timeSinceLevelLoad, new Dictionary<string, object>
        {
            { "level", currentSceneName },
            { "obstacle", isObstacle },
        });
        DeadlyRun.Analytics.An.Fall();
    }

    private void PlayerOnSpeedChanged(Vector3 speed, Vector3 delta)
    {
        totalSpeedChangeDelta += delta.x;
        if (Mathf.Abs(totalSpeedChangeDelta) < 0.4)
        {
            return;
        }

        totalSpeedChangeDelta = 0;

        var vector = new Vector3(player.transform.position.x, player.transform.position.y, delta.x);
        var result = UnityAnalyticsHeatmap.HeatmapEvent.Send("SpeedChange", vector, Time.timeSinceLevelLoad, new Dictionary<string, object>
        {
            { "level", currentSceneName },
        });
        Debug.Log(result);
    }

    private void PlayerOnPlayerJumped()
    {
        var vector = new Vector3(player.transform.position.x, player.transform.position.y, player.CurrentSpeed.x);
        var result = UnityAnalyticsHeatmap.HeatmapEvent.Send("Jump", vector, Time.timeSinceLevelLoad, new Dictionary<string, object>
        {
            { "level", currentSceneName },
        });
        Debug.Log(result);
    }


    // Update is called once per frame
    private void Update ()
    {
        var timeSinceLastRunEvent = Time.time - timeOfLastRunEvent;

        // Because timeOfLastRunEvent starts at 0, the first Run event comes once Time.time passes
        // 1 s. Each event resets the timer, so events come slightly over a second apart, depending
        // on frame timing.
        if ((player.CurrentState.StateType == StateType.RunState
             || player.CurrentState.StateType == StateType.JumpState)
            && (timeSinceLastRunEvent > timeBetweenRunEvents))
        {
            // Here z is CurrentHorizontalSpeed, while the other events use CurrentSpeed.x.
            var vector = new Vector3(player.transform.position.x, player.transform.position.y,
                player.CurrentHorizontalSpeed);
            var result = UnityAnalyticsHeatmap.HeatmapEvent.Send("Run", vector, Time.timeSinceLevelLoad, new Dictionary<string, object>
            {
                { "level", currentSceneName },
            });
            Debug.Log(result);
            timeOfLastRunEvent = Time.time;
        }
    }
}
