// The host's part, what the Unity player does for the game's scripts: it gives the engine stand-in the
// scene table (Scenes.cs), loads the first scene, runs frames, and delivers each "Component.Method" line
// read from standard input as a tap on that component's object ("Object/Component.Method" on the object of that
// name that holds it, "Object[2]/Component.Method" on the second of them; "type text" types into the input field; "touch
// Object" touches that object in the world; "pause" and "resume" send the game to the background and back, as the
// player's device does). What the game logs goes to the console, and after each step what came up or went down on
// the screen and in the world.
using System;
using System.Collections.Generic;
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
        // And the day's bonus that it offers each account.
        server.DailyBonus = true;
        // Another player, who plays on a device of her own: her heroes are for hire, her profile leads to friends
        // and messages.
        new OtherPlayer("Morgana");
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
    /// the active object of that name that holds it ("Object[2]/..." to the second of them), as the engine delivers a button's message;
    /// "type text" types the text into the first active input field; "touch Object" touches the active object of that name in the world;
    /// "pause" and "resume", the application's pause and its end (OnApplicationPause to the behaviours).
    /// </summary>
    static bool Deliver(string line)
    {
        if (line == "pause" || line == "resume")
        {
            paused = line == "pause";
            EngineHost.Pause(paused);
            return true;
        }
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
        string[] tap = line.Substring(slash + 1).Split('.');
        GameObject target = tap.Length == 2 ? Find(line.Substring(0, slash), tap[0]) : null;
        if (target == null)
        {
            return false;
        }
        EngineHost.Tap(target, tap[1]);
        return true;
    }

    /// <summary>
    /// The active object of that name that holds the component; "Name[2]", the second of them, in the order the
    /// scene lists them.
    /// </summary>
    static GameObject Find(string name, string component)
    {
        int nth = 1;
        int bracket = name.LastIndexOf('[');
        if (bracket > 0 && name.EndsWith("]"))
        {
            nth = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
            name = name.Substring(0, bracket);
        }
        foreach (Component found in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
        {
            if (found.name == name && found.GetType().Name == component && --nth == 0)
            {
                return found.gameObject;
            }
        }
        return null;
    }

    /// <summary>The game is in the background: the device runs none of its frames.</summary>
    static bool paused;

    /// <summary>The objects made from prefabs that were up after the last step (by name, one entry each).</summary>
    static List<string> shown = new List<string>();

    /// <summary>
    /// Runs the game for a step (unless it is paused), then tells the scene, what came up and went down of the
    /// objects made from prefabs (screens, popups, alerts, units, loot; not their own parts), an alert's texts, and
    /// the alerts' and popups' buttons (tapped by name: "000/DelegateButton.OnClick").
    /// </summary>
    static void Step()
    {
        if (!paused)
        {
            EngineHost.RunFor(SecondsPerStep);
        }
        Console.WriteLine("> scene " + Application.loadedLevelName + ", " + Time.time.ToString("0.0") + " s");
        List<string> now = new List<string>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            Transform parent = t.parent;
            while (parent != null && !parent.name.EndsWith("(Clone)"))
            {
                parent = parent.parent;
            }
            if (t.name.EndsWith("(Clone)") && parent == null)
            {
                now.Add(t.name.Substring(0, t.name.Length - "(Clone)".Length));
            }
        }
        now.Sort();
        Report("> up: ", now, shown);
        Report("> down: ", shown, now);
        shown = now;
        foreach (AlertView alert in UnityEngine.Object.FindObjectsOfType(typeof(AlertView)))
        {
            Console.WriteLine("> alert: " + alert.header.text + " - " + alert.text.text);
        }
        string buttons = "";
        foreach (DelegateButton button in UnityEngine.Object.FindObjectsOfType(typeof(DelegateButton)))
        {
            UILabel caption = button.GetComponentInChildren<UILabel>();
            buttons += " [" + button.name + (caption != null ? " " + caption.text : "") + "]";
        }
        if (buttons.Length > 0)
        {
            Console.WriteLine("> buttons:" + buttons);
        }
    }

    /// <summary>Writes the names of the list that the other lacks, each with its count past one.</summary>
    static void Report(string title, List<string> names, List<string> other)
    {
        List<string> left = new List<string>(other);
        List<string> told = new List<string>();
        foreach (string name in names)
        {
            if (!left.Remove(name))
            {
                told.Add(name);
            }
        }
        List<string> counted = new List<string>();
        foreach (string name in told)
        {
            int count = told.FindAll(each => each == name).Count;
            string entry = count > 1 ? name + " x" + count : name;
            if (!counted.Contains(entry))
            {
                counted.Add(entry);
            }
        }
        if (counted.Count > 0)
        {
            Console.WriteLine(title + string.Join(", ", counted));
        }
    }

    /// <summary>Another player's game: signed in as a guest with her party name, and staying online.</summary>
    sealed class OtherPlayer : ExitGames.Client.Photon.IPhotonPeerListener
    {
        public OtherPlayer(string name)
        {
            ExitGames.Client.Photon.PhotonPeer peer = new ExitGames.Client.Photon.PhotonPeer(this);
            peer.Connect(ServerSettings.Load("PhotonServerSettings-Global").ServerAddress);
            Dictionary<byte, object> authentication = new Dictionary<byte, object>();
            authentication[ParameterCode.AddParameters] = new Epic.DataCommon.Types.AuthData(Epic.DataCommon.Types.LoginInfoKind.Guest, name, name, null).ToString();
            peer.Service();
            peer.OpCustom(OperationCode.Authenticate, authentication, true);
            peer.Service();
            peer.OpCustom(OperationCode.ChangeName, new Common.Operations.RequestAndResponse.ChangeNameRequest(name).ToDictionary(), true);
            peer.Service();
        }

        public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message) { }
        public void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse) { }
        public void OnStatusChanged(ExitGames.Client.Photon.StatusCode statusCode) { }
        public void OnEvent(ExitGames.Client.Photon.EventData photonEvent) { }
    }
}
