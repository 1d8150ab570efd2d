// The host's part, what the Unity player does for the game's scripts: it gives the engine stand-in the
// scene table (Scenes.cs), loads the first scene, runs frames, and delivers each "Component.Method" line
// read from standard input as a tap on that component's object. What the game logs goes to the console.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>Game time run after the start and after each tap.</summary>
    const float SecondsPerStep = 2;

    public static void Main()
    {
        Log.Setup(true);
        // The game server's stand-in, at the address of the PUN settings that the game connects with.
        GameServer.Server.Start("PhotonServerSettings-Global");
        Scenes.Register();
        EngineHost.Start(Scenes.First);
        Step();
        string line;
        while (!EngineHost.hasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> tap " + line);
            if (!EngineHost.Tap(line))
            {
                Console.WriteLine("> nothing active to tap as " + line);
            }
            Step();
        }
        EngineHost.Quit();
    }

    static void Step()
    {
        EngineHost.RunFor(SecondsPerStep);
        Console.WriteLine("> scene " + Application.loadedLevelName + ", " + Time.time.ToString("0.0") + " s");
    }
}
