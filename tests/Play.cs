using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh run of the host from a scene, on a new device (empty PlayerPrefs), with the game's output kept.</summary>
public sealed class Play
{
    readonly StringBuilder log = new StringBuilder();
    readonly Host host;

    public Play(string scene, string prefs = null)
    {
        // Reset runs first so nothing from the previous run carries over.
        UnityPlayer.Reset();
        // A new file name per run makes the prefs start empty.
        PlayerPrefs.File = prefs ?? Path.Combine(Path.GetTempPath(), "games-test-" + Guid.NewGuid().ToString("N"));
        // Reload after setting File so the new file is the one read.
        PlayerPrefs.Reload();
        // Output is hooked before the host starts, so output from start-up is kept too.
        UnityPlayer.Output = s => log.AppendLine(s);
        host = new Host();
        host.Start(scene);
    }

    /// <summary>Host commands, as typed (wait, click, drag, touch, press, key, load, show).</summary>
    public Play Do(params string[] commands)
    {
        foreach (var c in commands) host.Do(c);
        return this;
    }

    public string Log => log.ToString();
    public string Prefs => PlayerPrefs.File;

    /// <summary>What was logged from here on.</summary>
    public void Clear() => log.Clear();
}
