// The scene table: for each scene that the code loads, the objects and components that the code expects
// in it and the inspector values that it reads. Scenes are not authored as engine files; what a scene
// would have set and is left empty here gets a blank placeholder from the engine stand-in.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    public const string First = "FetchOBB";

    public static void Register()
    {
        // The art that the scenes load by name: blank, as missing art is.
        EngineHost.AddResource("Logo", () => new Texture2D(1, 1));

        // The first scene: it checks for the Android expansion file and loads the intro.
        EngineHost.AddScene("FetchOBB", () =>
        {
            new GameObject("FetchOBB").AddComponent<FetchOBB>();
        });

        // The intro: the objects kept across scenes. The scene loader is a UI root with its UI camera and
        // its loading screen: the game's logo in each language (English only here) and a spinner of eight
        // lines.
        EngineHost.AddScene("Intro", () =>
        {
            GameObject loader = new GameObject("SceneLoader");
            loader.AddComponent<KeepLoadedObject>();
            loader.AddComponent<UIStabilizer>().targetRoot = loader.AddComponent<UIRoot>();
            GameObject uiCamera = Child(loader, "Camera");
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
            GameObject loadingScreen = Child(loader, "LoadingScreen");
            LogoController logo = Child(loadingScreen, "Logo").AddComponent<LogoController>();
            logo.title = Child(logo.gameObject, "Title").AddComponent<UITexture>();
            logo.subTitle = Child(logo.gameObject, "SubTitle").AddComponent<UITexture>();
            logo.logoTextures = new List<LogoController.LocalizedLogo>
            {
                new LogoController.LocalizedLogo { language = "English", title = "Logo", subTitle = "" }
            };
            LoadingAnimator spinner = Child(loadingScreen, "LoadingAnimation").AddComponent<LoadingAnimator>();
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
