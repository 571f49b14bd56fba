// The start: `dotnet run --project play -- --data DIR < moves.txt`. Loads 0_CI, then runs one
// command a line from standard input (see Commands.cs); a save in DIR carries over to the next run.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") Application.persistentDataPath = args[i + 1];
            if (args[i] == "--player") GooglePlayGames.PlayGamesPlatform.LocalPlayerName = args[i + 1];
        }
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        Commands.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Commands.Run(line);
            if (output == null) break;
            if (output.Length > 0) Console.WriteLine(output);
        }
        return 0;
    }
}
