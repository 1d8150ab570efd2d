// The scene table: for each scene that the code loads, the objects and components that the code expects
// in it and the inspector values that it reads. Scenes are not authored as engine files; what a scene
// would have set and is left empty here gets a blank placeholder from the engine stand-in.
using System.Collections.Generic;
using System.Reflection;
using Epic.DataCommon.Types;
using UnityEngine;

public static partial class Scenes
{
    public const string First = "FetchOBB";

    public static void Register()
    {
        // The art that the scenes load by name: blank, as missing art is.
        EngineHost.AddResource("Logo", () => new Texture2D(1, 1));
        // The game's own UI (Screens.cs) and the scenes past the main menu (Levels.cs).
        RegisterScreens();
        RegisterLevels();

        // The first scene: it checks for the Android expansion file and loads the intro.
        EngineHost.AddScene("FetchOBB", () =>
        {
            new GameObject("FetchOBB").AddComponent<FetchOBB>();
        });

        // The intro: the objects kept across scenes. The scene loader is a UI root with its UI camera and
        // its two loading screens: the one with banners, for the load out of the intro, and the plain one
        // for every load after it. Each shows the game's logo in each language (English only here) while
        // a scene loads; the plain one a hint and a spinner of eight lines, the banner one its copyright,
        // its loading sign and the sign to tap on.
        EngineHost.AddScene("Intro", () =>
        {
            GameObject loader = new GameObject("SceneLoader");
            loader.AddComponent<KeepLoadedObject>();
            loader.AddComponent<UIStabilizer>().targetRoot = loader.AddComponent<UIRoot>();
            GameObject uiCamera = Child(loader, "Camera");
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
            LoadingScreen loadingScreen = Child(loader, "LoadingScreen").AddComponent<LoadingScreen>();
            loadingScreen.loadingObjects = Child(loadingScreen.gameObject, "Objects");
            loadingScreen.logoController = Logo(loadingScreen.loadingObjects);
            loadingScreen.hintLabel = Child(loadingScreen.loadingObjects, "Hint").AddComponent<UILabel>();
            loadingScreen.loadingAnimation = Spinner(loadingScreen.loadingObjects);
            loadingScreen.loadingObjects.SetActive(false);
            LoadingBannerScreen bannerScreen = Child(loader, "LoadingBannerScreen").AddComponent<LoadingBannerScreen>();
            bannerScreen.loadingObjects = Child(bannerScreen.gameObject, "Objects");
            bannerScreen.logoController = Logo(bannerScreen.loadingObjects);
            bannerScreen.copyrightLabel = Child(bannerScreen.loadingObjects, "Copyright").AddComponent<UILabel>();
            bannerScreen.loadingSign = Child(bannerScreen.gameObject, "LoadingSign");
            bannerScreen.continueSign = Child(bannerScreen.gameObject, "ContinueSign");
            bannerScreen.continueSign.AddComponent<BoxCollider>();
            SceneLoader sceneLoader = loader.AddComponent<SceneLoader>();
            sceneLoader.loadingScreen = loadingScreen;
            sceneLoader.loadingWithBanners = bannerScreen;
            // The alerts, kept with the loader.
            Alerts(loader);
            // The intro's way on: its button loads the main menu; the other, the first fight (the tutorial), which
            // ends in the main menu.
            new GameObject("Play").AddComponent<LoadScene>().sceneName = "MainMenu";
            new GameObject("FirstFight").AddComponent<LoadScene>().sceneName = "Tutorial";
        });

        // The main menu: the hero chooser with its sections (log-in, party name, leader, social connect,
        // region), and the game's info. Each hero's block in the leader section is named after its hero.
        EngineHost.AddScene("MainMenu", () =>
        {
            // The game's UI root, whose HUD the menu hides while its game info shows.
            GameUI();
            ChooseHeroMenu menu = new GameObject("ChooseHeroMenu").AddComponent<ChooseHeroMenu>();
            menu.heroNameInput = Child(menu.gameObject, "NameInput").AddComponent<UIInput>();
            menu.loginSection = Child(menu.gameObject, "LoginSection");
            menu.loginSection.AddComponent<LoginSection>().menu = menu;
            menu.enterNameScreen = Child(menu.gameObject, "EnterName");
            EnterNameSection enterName = menu.enterNameScreen.AddComponent<EnterNameSection>();
            Set(enterName, "heroNameInput", menu.heroNameInput);
            Set(enterName, "_menu", menu);
            menu.selectHeroSection = Child(menu.gameObject, "SelectHeroSection").AddComponent<SelectHeroSection>();
            menu.selectHeroSection.menu = menu;
            menu.selectHeroSection.gridTransform = Child(menu.selectHeroSection.gameObject, "Grid").transform;
            // Each hero stands on its turntable, which the menu finds by name (Select<hero>).
            string[] turntables = { "SelectAxeMan", "SelectSwordMan", "SelectArcher", "SelectWizard" };
            foreach (HeroType type in new[] { HeroType.AxeMan, HeroType.SwordsMan, HeroType.Archer, HeroType.Mage })
            {
                GameObject turntable = new GameObject(turntables[(byte)type]);
                turntable.AddComponent<CapsuleCollider>();
                turntable.AddComponent<HeroRotate>();
                Child(turntable, "Model");
                UIHeroBlock block = Child(menu.selectHeroSection.gridTransform.gameObject, type.ToString()).AddComponent<UIHeroBlock>();
                block.type = type;
                block.selectHeroSection = menu.selectHeroSection;
            }
            menu.socialConnectSection = Child(menu.gameObject, "SocialConnectSection").AddComponent<SocialConnectSection>();
            menu.socialConnectSection.menu = menu;
            menu.regionSelectMenu = Child(menu.gameObject, "RegionSelectMenu").AddComponent<RegionSelectMenu>();
            menu.regionSelectMenu.menu = menu;
        });
    }

    /// <summary>An inspector value of a private serialized field.</summary>
    static void Set(Component component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    /// <summary>The game's logo in each language (English only here): a blank texture in the Resources table.</summary>
    static LogoController Logo(GameObject parent)
    {
        LogoController logo = Child(parent, "Logo").AddComponent<LogoController>();
        logo.title = Child(logo.gameObject, "Title").AddComponent<UITexture>();
        logo.subTitle = Child(logo.gameObject, "SubTitle").AddComponent<UITexture>();
        logo.logoTextures = new List<LogoController.LocalizedLogo>
        {
            new LogoController.LocalizedLogo { language = "English", title = "Logo", subTitle = "" }
        };
        return logo;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
