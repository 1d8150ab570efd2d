// The host's part, what the Unity player does for the game's scripts: it gives the engine stand-in the
// scene table (Scenes.cs), loads the first scene, runs frames, and delivers each "Component.Method" line
// read from standard input as a tap on that component's object ("Object/Component.Method" on the object of that
// name; "type text" types into the input field; "touch Object" touches that object in the world). What the game
// logs goes to the console.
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
        GameServer.Server server = GameServer.Server.Start("PhotonServerSettings-Global");
        // The game event that it runs: a monster hunt, on for two days from the start.
        server.GameEvents.Add(new GameServer.GameEvent
        {
            Id = 1, Type = Epic.DataCommon.Types.GameEventType.Mob,
            Created = Epic.DataCommon.Helpers.Util.Now, Finished = Epic.DataCommon.Helpers.Util.Now + 2 * 24 * 3600
        });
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
            if (!Deliver(line))
            {
                Console.WriteLine("> nothing active to tap as " + line);
            }
            Step();
        }
        EngineHost.Quit();
    }

    /// <summary>
    /// "Component.Method" goes to the first active object that holds the component, "Object/Component.Method" to
    /// the active object of that name, as the engine delivers a button's message; "type text" types the text into
    /// the first active input field; "touch Object" touches the active object of that name in the world.
    /// </summary>
    static bool Deliver(string line)
    {
        if (line.StartsWith("touch "))
        {
            GameObject touched = GameObject.Find(line.Substring("touch ".Length));
            if (touched != null)
            {
                EngineHost.Touch(touched);
            }
            return touched != null;
        }
        if (line.StartsWith("type "))
        {
            UIInput input = (UIInput)UnityEngine.Object.FindObjectOfType(typeof(UIInput));
            if (input != null)
            {
                input.text = line.Substring("type ".Length);
            }
            return input != null;
        }
        int slash = line.LastIndexOf('/');
        if (slash < 0)
        {
            return EngineHost.Tap(line);
        }
        GameObject target = GameObject.Find(line.Substring(0, slash));
        string[] tap = line.Substring(slash + 1).Split('.');
        if (target == null || tap.Length != 2 || !Array.Exists(target.GetComponents<Component>(), c => c.GetType().Name == tap[0]))
        {
            return false;
        }
        if (tap[1] == "OnClick" && EngineHost.tapHandler != null)
        {
            EngineHost.tapHandler(target);
        }
        else
        {
            target.SendMessage(tap[1]);
        }
        return true;
    }

    static void Step()
    {
        EngineHost.RunFor(SecondsPerStep);
        Console.WriteLine("> scene " + Application.loadedLevelName + ", " + Time.time.ToString("0.0") + " s");
    }
}
