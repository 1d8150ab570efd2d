// The scene table: for each scene that the code loads, the objects and components that the code expects
// in it and the inspector values that it reads. Scenes are not authored as engine files; what a scene
// would have set and is left empty here gets a blank placeholder from the engine stand-in.
using UnityEngine;

public static class Scenes
{
    public const string First = "FetchOBB";

    public static void Register()
    {
        // The first scene: it checks for the Android expansion file and loads the intro.
        EngineHost.AddScene("FetchOBB", () =>
        {
            new GameObject("FetchOBB").AddComponent<FetchOBB>();
        });

        // The intro: the objects kept across scenes.
        EngineHost.AddScene("Intro", () =>
        {
            new GameObject("SceneLoader").AddComponent<KeepLoadedObject>();
        });
    }
}
