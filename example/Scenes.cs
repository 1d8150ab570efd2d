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

        // The intro: the objects kept across scenes. The scene loader is a UI root with its UI camera and
        // its loading screen's spinner of eight lines.
        EngineHost.AddScene("Intro", () =>
        {
            GameObject loader = new GameObject("SceneLoader");
            loader.AddComponent<KeepLoadedObject>();
            loader.AddComponent<UIStabilizer>().targetRoot = loader.AddComponent<UIRoot>();
            GameObject uiCamera = Child(loader, "Camera");
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
            LoadingAnimator spinner = Child(Child(loader, "LoadingScreen"), "LoadingAnimation").AddComponent<LoadingAnimator>();
            spinner.lines = new UISprite[8];
            for (int i = 0; i < spinner.lines.Length; i++)
            {
                spinner.lines[i] = Child(spinner.gameObject, "Line" + i).AddComponent<UISprite>();
            }
        });
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
