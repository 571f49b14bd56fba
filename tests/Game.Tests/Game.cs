// Starts the game the way play/ does, in a fresh temporary data folder (with Google's side, google/, beside it),
// and runs commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    /// <summary>
    /// Each Game gets its own root, so tests never share save files, and Dispose deletes the whole
    /// root.
    /// </summary>
    readonly string Root = Path.Combine(Path.GetTempPath(), "bm-test-" + Guid.NewGuid().ToString("N"));
    public string Data;
    int devices;

    public Game()
    {
        NewDevice();
    }

    // A run on a fresh data folder beside the last one, as play/ does it on another device.
    public void NewDevice()
    {
        Data = Path.Combine(Root, "data" + devices++);
        Directory.CreateDirectory(Data);
        Application.persistentDataPath = Data;
        Restart();
    }

    // Runs the commands, one a line; returns what they print.
    public string Run(string commands)
    {
        string output = string.Empty;
        foreach (string line in commands.Split('\n')) output += Commands.Run(line) + "\n";
        return output;
    }

    // A second run on the same data, as play/ does it.
    public void Restart()
    {
        Host.Reset();
        Commands.Start();
    }

    // No script may have thrown along the way.
    public void Dispose()
    {
        string[] errors = Host.Errors.ToArray();
        Host.Reset();
        Directory.Delete(Root, true);
        // The errors are copied before Reset clears them, and the folder is deleted before the
        // assert, so a failing test still cleans up.
        Assert.Empty(errors);
    }
}
