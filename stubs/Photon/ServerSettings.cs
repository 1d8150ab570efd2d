// Stand-in for PUN (Photon Unity Networking): ServerSettings, the settings asset that
// PhotonNetwork.ConnectUsingSettingsNamed loads by name, with the game's ServerAddressOption (the region
// that picks the name's suffix). The named settings ship with the main code in Resources, one
// "Field: value" line each, and are copied beside the build; they point at this machine.
using System;
using System.IO;

public class ServerSettings : UnityEngine.ScriptableObject
{
    public enum ServerAddressOption
    {
        NorthAmerica,
        Europe,
        Asia,
        Test,
        Publish,
        Global
    }

    /// <summary>The game server's address, host:port.</summary>
    public string ServerAddress;

    /// <summary>The settings of that name, or null when none ship with the build.</summary>
    public static ServerSettings Load(string settingsName)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", settingsName + ".asset");
        if (!File.Exists(path))
        {
            return null;
        }
        ServerSettings settings = new ServerSettings();
        settings.name = settingsName;
        foreach (string line in File.ReadAllLines(path))
        {
            string[] field = line.Split(new[] { ':' }, 2);
            if (field[0].Trim() == "ServerAddress")
            {
                settings.ServerAddress = field[1].Trim();
            }
        }
        return settings;
    }
}
