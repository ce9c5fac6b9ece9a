// Stands in for the Unity Logs Viewer asset's Reporter: the in-game log viewer. It collects every logged message
// and OnGUIDraw shows them; the first one lives across scene loads and a later copy removes itself.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    private static Reporter kept;
    private readonly List<string> logs = new List<string>();

    /// <summary>Every message logged since this viewer started, as "[Type] message".</summary>
    public IReadOnlyList<string> Logs => logs;

    /// <summary>What the last OnGUIDraw showed: the collected messages, one a line.</summary>
    public string Shown { get; private set; } = string.Empty;

    private void Awake()
    {
        if (kept != null && kept != this)
        {
            Destroy(gameObject);
            return;
        }

        kept = this;
        DontDestroyOnLoad(gameObject);
        Application.logMessageReceived += Collect;
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= Collect;
    }

    private void Collect(string condition, string stackTrace, LogType type)
    {
        logs.Add($"[{type}] {condition}");
    }

    public void OnGUIDraw()
    {
        Shown = string.Join("\n", logs);
    }
}
