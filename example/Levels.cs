// The game's scenes past the main menu in the scene table: the home town, the map, the levels (a mission,
// the dungeons, the tower), the castle and the raid arenas, and the intro fight; with the prefabs that
// they load from Resources by name (the heroes, the enemies, the popups). Each holds the classes that the
// code looks for in it and the inspector values that it reads; what it leaves empty gets a blank
// placeholder from the engine stand-in.
using System;
using Epic.DataCommon.Types;
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterLevels()
    {
        EngineHost.AddResource("NPCSign", () => Root<NPCSignPanel>("NPCSign").gameObject);
        // The mark that a touched NPC shows for a while (blank art).
        EngineHost.AddResource("NPCTargetRoot", () => new GameObject("NPCTargetRoot"));
        // The speech bubble that the dialogs show a phrase in, and the block that holds one above a talker.
        EngineHost.AddResource("DialogPanel", () =>
        {
            DialogPanel panel = Root<DialogPanel>("DialogPanel");
            panel.tween = panel.gameObject.AddComponent<TweenScale>();
            return panel.gameObject;
        });
        EngineHost.AddResource("DialogBlock", () => Root<DialogBlock>("DialogBlock").gameObject);

        // The home town: the teleport out to the map, the weapon and scroll traders.
        EngineHost.AddScene("HomeScene", () =>
        {
            HomeGameManager manager = GameScene<HomeGameManager>();
            manager.details = Details(SpecialLocations.LOC_HOME, LevelProgressType.Home);
            manager.dialogBlockPrefab = (GameObject)Resources.Load("DialogBlock");
            HomeTeleportArrive arrive = manager.gameObject.AddComponent<HomeTeleportArrive>();
            arrive.dialogPrefab = manager.dialogBlockPrefab;
            GameObject mage = new GameObject("Mage");
            Model(mage);
            arrive.mage = mage.AddComponent<MageController>();
            HomeTeleport teleport = Child(manager.gameObject, "Teleport").AddComponent<HomeTeleport>();
            teleport.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            teleport.sceneLoadName = "MapScene";
            teleport.teleportPositions = new[] { teleport.transform, teleport.transform, teleport.transform };
            arrive.teleport = teleport;
            arrive.homeTutorial = Child(manager.gameObject, "HomeTutorial").AddComponent<HomeTutorialScript>();
            arrive.homeTutorial.gui = arrive.homeTutorial.gameObject.AddComponent<HomeTutorialGUI>();
            arrive.homeTutorial.teleport = teleport.transform;
            arrive.homeTutorial.gameObject.SetActive(false);
            manager.npcList = new[]
            {
                Npc("WeaponTrader", NpcType.WeaponTrader, NPC.ScreenNames.WeaponShop, new Vector3(-4, 0, 4)),
                Npc("ScrollTrader", NpcType.ScrollTrader, NPC.ScreenNames.AlchemyShop, new Vector3(4, 0, 4))
            };
        });
    }

    /// <summary>
    /// What every scene with heroes holds: its game manager, the UI root, the main camera that follows the
    /// heroes, and the parent of what the level makes.
    /// </summary>
    static T GameScene<T>() where T : BaseGameManager
    {
        GameUI();
        ((UIManager)UnityEngine.Object.FindObjectOfType(typeof(UIManager))).DialogPanelPrefab = (GameObject)Resources.Load("DialogPanel");
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        // Looking down at the heroes from where it follows them.
        camera.transform.rotation = Quaternion.Euler(53, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollowTargets>();
        new GameObject("DynamicObjects").AddComponent<DynamicObjectController>();
        return new GameObject("GameManager").AddComponent<T>();
    }

    /// <summary>A level's details: its name in the texts, its number and the enemies met there.</summary>
    static MissionDetails Details(string stringId, LevelProgressType level, params MissionDetails.EnemyDetails[] enemies)
    {
        MissionDetails details = new MissionDetails();
        details.stringId = stringId;
        details.levelNumber = (int)level;
        details.enemies = new System.Collections.Generic.List<MissionDetails.EnemyDetails>(enemies);
        return details;
    }

    /// <summary>A town's person, on the layer that the hero's touch takes for one (17); a trader serves at once.</summary>
    static NPC Npc(string name, NpcType type, NPC.ScreenNames screen, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.layer = 17;
        go.AddComponent<CapsuleCollider>();
        BaseUnitAnimationRunner runner = Model(go);
        NPC npc = go.AddComponent<NPC>();
        npc.animationRunner = runner;
        npc.signPanelPrefab = (GameObject)Resources.Load("NPCSign");
        npc.transform.position = position;
        npc.npcType = type;
        npc.screenName = screen;
        npc.useNPCScreen = false;
        return npc;
    }

    /// <summary>A unit's animation runner, on its object, and its model with the clips whose events reach the runner.</summary>
    static BaseUnitAnimationRunner Model(GameObject unit)
    {
        BaseUnitAnimationRunner runner = unit.AddComponent<BaseUnitAnimationRunner>();
        GameObject model = Child(unit, "Model");
        model.AddComponent<Animation>();
        model.AddComponent<AnimationDelegate>().animationRunner = runner;
        return runner;
    }
}
