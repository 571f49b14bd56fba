// Starts the game the way play/ does, in a fresh temporary data folder, and runs commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "bm-test-" + Guid.NewGuid().ToString("N"));

    public Game()
    {
        Directory.CreateDirectory(Data);
        Application.persistentDataPath = Data;
        Host.Reset();
        Commands.Start();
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
        Directory.Delete(Data, true);
        Assert.Empty(errors);
    }
}
