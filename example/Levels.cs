// The game's scenes past the main menu in the scene table: the home town, the map, the levels (a mission,
// the dungeons, the tower), the castle and the raid arenas, and the intro fight; with the prefabs that
// they load from Resources by name (the heroes, the enemies, the popups). Each holds the classes that the
// code looks for in it and the inspector values that it reads; what it leaves empty gets a blank
// placeholder from the engine stand-in.
using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterLevels()
    {
        EngineHost.AddResource("NPCSign", () => Root<NPCSignPanel>("NPCSign").gameObject);
        // The marks that a touch leaves (on an NPC, on the ground, a double tap on it) and the party's revival
        // (blank art; a mark plays its clip, then fades).
        EngineHost.AddResource("NPCTargetRoot", () => new GameObject("NPCTargetRoot"));
        EngineHost.AddResource("TargetPointer", () => Mark("TargetPointer"));
        EngineHost.AddResource("TargetGroup", () => Mark("TargetGroup"));
        EngineHost.AddResource("ReviveEffect", () => new GameObject("ReviveEffect"));
        // The aura of the scroll of revival about a revived buddy, which lives as long as its particles.
        EngineHost.AddResource("ReviveAuraSfx", () => Root<ParticleSystem>("ReviveAuraSfx").gameObject.AddComponent<ResurrectEffect>().gameObject);
        // The speech bubble that the dialogs show a phrase in, and the block that holds one above a talker.
        EngineHost.AddResource("DialogPanel", () =>
        {
            DialogPanel panel = Root<DialogPanel>("DialogPanel");
            panel.tween = panel.gameObject.AddComponent<TweenScale>();
            // No NPC's sign until one links itself (a destroyed object stands for the empty field, which the
            // engine stand-in would fill with a placeholder).
            panel.signPanel = Child(panel.gameObject, "NoSign").AddComponent<NPCSignPanel>();
            UnityEngine.Object.DestroyImmediate(panel.signPanel.gameObject);
            return panel.gameObject;
        });
        EngineHost.AddResource("DialogBlock", () => Root<DialogBlock>("DialogBlock").gameObject);

        EngineHost.AddResource("FlagLabel", () => Root<FlagLabel>("FlagLabel").gameObject);
        // The popup of a map flag: a mission's details with its enemies, or a special place's picture; a dungeon's
        // block with its level and rest.
        EngineHost.AddResource("MissionDetails", () =>
        {
            MissionDetailsController details = Root<MissionDetailsController>("MissionDetails");
            details.enemiesPanel = Child(details.gameObject, "Enemies");
            details.enemiesPanel.AddComponent<UIGrid>();
            // An enemy's avatar from the enemies' atlas, which holds a blank picture for each enemy type that the
            // missions bring.
            MissionEnemyController enemy = Root<MissionEnemyController>("Enemy");
            enemy.avatar = Child(enemy.gameObject, "Avatar").AddComponent<UISprite>();
            enemy.avatar.atlas = Root<UIAtlas>("EnemyAtlas");
            enemy.avatar.atlas.spriteList.Add(new UIAtlas.Sprite { name = MobType.Bat.ToString() });
            details.enemyPrefab = enemy.gameObject;
            details.strButton = Child(details.gameObject, "Start").AddComponent<UIButton>();
            Child(details.strButton.gameObject, "Background").AddComponent<UISprite>();
            details.dungeonBlock = Child(details.gameObject, "Dungeon");
            details.dungeonBlock.AddComponent<UIDungeon>();
            return details.gameObject;
        });
        EngineHost.AddScene("MapScene", MapScene);

        // A mission's level (the map's first missions): the enemies that its spawner brings, the teleport that
        // opens when they are dead, and the result popup; the cheat button that wins it.
        EngineHost.AddResource("Bat", () => EnemyPrefab<BatEnemy>("Bat"));
        EngineHost.AddResource("BigBat", () => EnemyPrefab<BatEnemy>("BigBat"));
        EngineHost.AddResource("EnemyHealthBar", () =>
        {
            GameObject bar = new GameObject("EnemyHealthBar");
            Child(bar, "Slider").AddComponent<UISlider>();
            return bar;
        });
        EngineHost.AddResource("FinishTeleport", () =>
        {
            Gameplay.ArenaTeleport teleport = Root<Gameplay.ArenaTeleport>("FinishTeleport");
            teleport.gameObject.layer = 8;
            BoxCollider pad = teleport.gameObject.AddComponent<BoxCollider>();
            pad.isTrigger = true;
            pad.size = new Vector3(3, 2, 3);
            teleport.isFinishLevelTeleport = true;
            teleport.teleportPositions = new[] { teleport.transform, teleport.transform, teleport.transform };
            return teleport.gameObject;
        });
        // What a level's enemies and pots leave on the ground: coins, bags of loot, crystals of health and mana.
        EngineHost.AddResource("coinsGO", () => Loot<CoinsController>("coinsGO").gameObject);
        EngineHost.AddResource("LootBag", () => Loot<BagController>("LootBag").gameObject);
        EngineHost.AddResource("LootBagSilver", () =>
        {
            BagController bag = Loot<BagController>("LootBagSilver");
            bag.isSilverBag = true;
            return bag.gameObject;
        });
        EngineHost.AddResource("hpCrystal", () => Crystal("hpCrystal", Lootable.Health));
        EngineHost.AddResource("mpCrystal", () => Crystal("mpCrystal", Lootable.Mana));
        // The magic box's crystal, and its coffer, an NPC whose action breaks it open.
        EngineHost.AddResource("Diamond", () => Loot<DiamondController>("Diamond").gameObject);
        EngineHost.AddResource("CrystalCoffer", () =>
        {
            CrystalCoffer coffer = Npc<CrystalCoffer>("CrystalCoffer", NpcType.None, NPC.ScreenNames.None, Vector3.zero);
            Clips(coffer.transform.Find("Model").gameObject, "break");
            coffer.diamondPrefab = (GameObject)Resources.Load("Diamond");
            return coffer.gameObject;
        });
        EngineHost.AddResource("FightResult", () =>
        {
            UIFightResult result = Root<UIFightResult>("FightResult");
            result.resItemPrefab = Root<ResultItem>("ResultItem").gameObject;
            return result.gameObject;
        });
        // The castle: floors that players share, the elevator between them and its list of floors.
        EngineHost.AddResource("ChooseLevel", () =>
        {
            ChooseLevelUI chooser = Root<ChooseLevelUI>("ChooseLevel");
            chooser.levelItemPrefab = Root<ChooseLevelItem>("Floor").gameObject;
            return chooser.gameObject;
        });
        EngineHost.AddScene(SpecialLocations.SCENE_CASTLE, () =>
        {
            CastleGameManager manager = GameScene<CastleGameManager>();
            manager.details = Details(SpecialLocations.LOC_CASTLE, LevelProgressType.Castle);
            Elevator elevator = new GameObject("Elevator").AddComponent<Elevator>();
            elevator.transform.position = new Vector3(0, 0, 6);
            elevator.elevatorPosition = elevator.transform;
            ElevatorTrigger trigger = Child(elevator.gameObject, "ElevatorTrigger").AddComponent<ElevatorTrigger>();
            trigger.gameObject.layer = 8;
            trigger.transform.localPosition = Vector3.zero;
            trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            // The castle's traders: the griffon's wings, the fun scrolls, the legendary chests.
            Npc("Griffon", NpcType.Griffon, NPC.ScreenNames.Wings, new Vector3(-4, 0, 2));
            Npc("CastleScrollTrader", NpcType.CastleScrollTrader, NPC.ScreenNames.FunScrollShop, new Vector3(4, 0, 2));
            Npc("LegendaryVendor", NpcType.LegendaryVendor, NPC.ScreenNames.LegendaryChestShop, new Vector3(4, 0, -2));
            // The raids' gates: their keepers let a hero with the raid's scroll through.
            Gate("DragonGate", SpecialLocations.SCENE_DRAGON, BaseItemType.AntiDragonScroll, new Vector3(-6, 0, 10));
            Gate("NazgulGate", SpecialLocations.SCENE_NAZGUL, BaseItemType.AntiDarkKnightScroll, new Vector3(6, 0, 10));
        });

        // The HUD's blocks of a raid's rage timer and of the tower's floor timer.
        EngineHost.AddResource("DragonStatus", () => Root<DragonBlock>("DragonStatus").gameObject);
        EngineHost.AddResource("InfinityTowerStatus", () => Root<InfinityTowerBlock>("InfinityTowerStatus").gameObject);

        // The dark tower: its floors' waves (a preset for each floor), the popups of its start and of a floor
        // cleared, and the effect of a floor's time running out.
        EngineHost.AddResource("InfiniteTowerStart", () => Root<UIInfinityTowerStart>("InfiniteTowerStart").gameObject);
        EngineHost.AddResource("InfiniteTowerFloorClear", () =>
        {
            UIInfinityTowerFloorCleared cleared = Root<UIInfinityTowerFloorCleared>("InfiniteTowerFloorClear");
            cleared.resItemPrefab = Root<ResultItem>("ResultItem").gameObject;
            return cleared.gameObject;
        });
        EngineHost.AddScene(SpecialLocations.SCENE_TOWER, () =>
        {
            InfinityTowerGameManager manager = GameScene<InfinityTowerGameManager>();
            manager.details = Details(SpecialLocations.LOC_TOWER, LevelProgressType.Tower);
            manager.teleportPrefab = (GameObject)Resources.Load("FinishTeleport");
            ((EffectsManager)UnityEngine.Object.FindObjectOfType(typeof(EffectsManager))).gameObject.AddComponent<TimeoutEffect>();
            // The spawner has a trigger, so the level's start leaves it alone: the tower's own start spawns the floors.
            InfinityWaveSpawner spawner = new GameObject("Spawner").AddComponent<InfinityWaveSpawner>();
            spawner.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            spawner.transform.position = new Vector3(0, 0, 6);
            spawner.delaySpawn = 1;
            spawner.maxDiffFloors = 2;
            spawner.wavePresets = new[] { Preset(Wave("A", 2)), Preset(Wave("A", 3)) };
            Child(spawner.gameObject, "A");
            manager.enemySpawner = spawner;
            manager.enemyLevelPerWave.AddRange(new[] { 1, 2, 3, 4 });
        });

        // The raids: a room of the party's own, whose maker brings the bosses; the dragon sleeps until every
        // player stands in its lair.
        EngineHost.AddResource("NickNamePanel", () => Root<NickNamePanel>("NickNamePanel").gameObject);
        EngineHost.AddResource("FatNazgul", () => Boss<FatNazgulBoss>("FatNazgul", "ExplosionSpecial"));
        EngineHost.AddResource("SlimNazgul", () => Boss<SlimNazgulBoss>("SlimNazgul", "AroundAttackSpecial"));
        EngineHost.AddResource("Dragon", () => Boss<NetworkDragonBoss>("Dragon", "SpecialKillDebuff", "SpecialHurtAll", "FlightPhase", "SpecialMelee1"));
        EngineHost.AddScene(SpecialLocations.SCENE_NAZGUL, () =>
        {
            NazgulArenaGameManager manager = Raid<NazgulArenaGameManager>(LevelProgressType.BrokenCastle, "FatNazgul", "SlimNazgul");
            manager.magePos.Add(manager.bossPlaces[0]);
        });
        EngineHost.AddScene(SpecialLocations.SCENE_DRAGON, () =>
        {
            Raid<DragonArenaGameManager>(LevelProgressType.Dragon, "Dragon");
            // The lair lies ahead of where the party arrives, on the ground (layer 8), where a touch walks the hero.
            GameObject lair = new GameObject("Lair");
            lair.layer = 8;
            lair.transform.position = new Vector3(0, 0, 10);
            lair.AddComponent<BoxCollider>().isTrigger = true;
            lair.GetComponent<BoxCollider>().size = new Vector3(12, 2, 8);
            lair.AddComponent<NetworkAreaTrigger>();
            GameObject colliders = new GameObject("AttackColliders");
            GameObject highlights = new GameObject("DragonAttacksHighlights");
            foreach (string attack in new[] { "SpecialMelee1", "SpecialKillDebuff", "SpecialHurtAll" })
            {
                Child(colliders, attack).AddComponent<BoxCollider>();
                Child(highlights, attack).AddComponent<Renderer>();
            }
        });

        EngineHost.AddScene("Forest1", () => Level<ArenaGameManager>(MissionDetailsOf(LevelProgressType.Forest1)));
        // The second forest mission must be won in twenty seconds: then the time-out takes the party.
        EngineHost.AddScene("Forest2", () =>
        {
            Level<ArenaGameManager>(MissionDetailsOf(LevelProgressType.Forest2));
            TimedMission timed = new GameObject("TimedMission").AddComponent<TimedMission>();
            timed.missionTime = 20;
            timed.timeoutEffect = ((EffectsManager)UnityEngine.Object.FindObjectOfType(typeof(EffectsManager))).gameObject.AddComponent<TimeoutEffect>();
        });
        // The third forest mission: its bats come in waves.
        EngineHost.AddScene("Forest3", () => Level<ArenaGameManager>(MissionDetailsOf(LevelProgressType.Forest3), ForestWaves()));

        // The dungeons, each a level played at the dungeon's own level, which the map's sign leads to.
        EngineHost.AddScene(SpecialLocations.SCENE_DUNGEON_DESERT,
            () => Level<LevelDungeonGameManager>(Details("DungeonDesert", LevelProgressType.DungeonDesert, Enemy(MobType.Bat, 6))));
        EngineHost.AddScene(SpecialLocations.SCENE_DUNGEON_SWAMP,
            () => Level<LevelDungeonGameManager>(Details("DungeonSwamp", LevelProgressType.DungeonSwamp, Enemy(MobType.Bat, 15))));

        // The intro fight: its boss and the effects of its story.
        EngineHost.AddResource("TutorialBoss", () =>
        {
            // Far stronger than the new party, which falls to it.
            TutorialBoss boss = EnemyPrefab<TutorialBoss>("TutorialBoss").GetComponent<TutorialBoss>();
            boss.maxHealth = 2000;
            boss.str = 50;
            return boss.gameObject;
        });
        EngineHost.AddResource("TeleportEffect", () => Root<ParticleSystem>("TeleportEffect").gameObject);
        EngineHost.AddResource("DeathBlood", () => Root<ParticleSystem>("DeathBlood").gameObject);
        EngineHost.AddScene("Tutorial", TutorialScene);

        // The home town: the teleport out to the map, the mage with the quests, the weapon and scroll traders, the
        // weaponsmith, the innkeeper, the skill trainer, the magic box; the home and craft tutorials.
        EngineHost.AddScene("HomeScene", () =>
        {
            HomeGameManager manager = GameScene<HomeGameManager>();
            manager.details = Details(SpecialLocations.LOC_HOME, LevelProgressType.Home);
            manager.dialogBlockPrefab = (GameObject)Resources.Load("DialogBlock");
            HomeTeleportArrive arrive = manager.gameObject.AddComponent<HomeTeleportArrive>();
            arrive.dialogPrefab = manager.dialogBlockPrefab;
            // The mage gives the quests; the NPCs' signs tell of them.
            NPC mage = Npc("Mage", NpcType.Mage, NPC.ScreenNames.Quests, new Vector3(0, 0, 6));
            Clips(mage.transform.Find("Model").gameObject, "portal PortalEnd");
            arrive.mage = mage.gameObject.AddComponent<MageController>();
            manager.gameObject.AddComponent<NPCSignController>();
            // The teleport stands on the ground (layer 8), where a touch sends the hero.
            HomeTeleport teleport = new GameObject("Teleport").AddComponent<HomeTeleport>();
            teleport.gameObject.layer = 8;
            teleport.transform.position = new Vector3(0, 0, -6);
            BoxCollider pad = teleport.gameObject.AddComponent<BoxCollider>();
            pad.isTrigger = true;
            pad.size = new Vector3(3, 2, 3);
            teleport.sceneLoadName = "MapScene";
            teleport.teleportPositions = new[] { teleport.transform, teleport.transform, teleport.transform };
            arrive.teleport = teleport;
            arrive.homeTutorial = Child(manager.gameObject, "HomeTutorial").AddComponent<HomeTutorialScript>();
            arrive.homeTutorial.gui = arrive.homeTutorial.gameObject.AddComponent<HomeTutorialGUI>();
            arrive.homeTutorial.teleport = teleport.transform;
            arrive.homeTutorial.gameObject.SetActive(false);
            Path();
            // The weaponsmith crafts (his screen's button leads to it); the first time, his tutorial shows how.
            NPC smith = Npc("WeaponSmith", NpcType.WeaponUpgrade, NPC.ScreenNames.CraftSelectMenu, new Vector3(-4, 0, 8));
            smith.useNPCScreen = true;
            // The skill trainer talks first; his screen's button leads to the leader's abilities.
            NPC trainer = Npc("SkillTrainer", NpcType.SkillUpgrade, NPC.ScreenNames.AbilityUnlock, new Vector3(8, 0, 6));
            trainer.useNPCScreen = true;
            CraftTutorialScript craftTutorial = Child(manager.gameObject, "CraftTutorial").AddComponent<CraftTutorialScript>();
            craftTutorial.gui = craftTutorial.gameObject.AddComponent<CraftTutorialGUI>();
            craftTutorial.weaponSmith = smith;
            // The magic box: every two hours a coffer stands at one of its places; the hero breaks it open and picks up
            // the crystal that it throws before it.
            BonusCrystalController bonusCrystal = Child(manager.gameObject, "BonusCrystal").AddComponent<BonusCrystalController>();
            bonusCrystal.crystalCofferPrafab = (GameObject)Resources.Load("CrystalCoffer");
            bonusCrystal.cofferPositions = new List<Transform> { CofferPlace("Well", -8, 1), CofferPlace("Cart", 8, -1) };
            manager.npcList = new[]
            {
                mage,
                Npc("WeaponTrader", NpcType.WeaponTrader, NPC.ScreenNames.WeaponShop, new Vector3(-4, 0, 4)),
                Npc("ScrollTrader", NpcType.ScrollTrader, NPC.ScreenNames.AlchemyShop, new Vector3(4, 0, 4)),
                smith,
                Npc("Innkeeper", NpcType.Tavern, NPC.ScreenNames.Tavern, new Vector3(4, 0, 8)),
                trainer
            };
        });
    }

    /// <summary>
    /// The intro fight, played before the main menu: the axeman, by a dying man, takes up his axe; he walks to the
    /// swordsman, who fights the bats at his side with him; the archer joins them; the party falls to the boss, and
    /// the mage raises it and sends it on to the main menu. A PlayMaker machine on the tutorial's script tells the
    /// story, a state a step, each sending the next when it is done.
    /// </summary>
    static void TutorialScene()
    {
        TutorialGameManager manager = GameScene<TutorialGameManager>();
        manager.details = Details("Tutorial", LevelProgressType.InvalidProgress, Enemy(MobType.Bat, 1));
        manager.enemySpawner = new GameObject("NoSpawner").AddComponent<EnemySpawner>();
        GameObject story = new GameObject("Tutorial");
        TutorialScript tutorial = story.AddComponent<TutorialScript>();
        manager.tutorial = tutorial;
        tutorial.dialogLibrary = story.AddComponent<DialogLibrary>();
        tutorial.dialogBlockPrefab = (GameObject)Resources.Load("DialogBlock");
        tutorial.teleportEffectPrefab = Effect("TeleportEffect");
        tutorial.deathBloodParticlesPrefab = Effect("DeathBlood");
        tutorial.deadman = Place("Deadman", 2, 0, 2);
        tutorial.mage = Place("Mage", 0, 0, 20);
        Child(tutorial.mage, "DialogPosition").transform.localPosition = new Vector3(0, 2, 0);
        tutorial.swordsmanPosition = Place("SwordsmanPlace", 0, 0, 10).transform;
        tutorial.archerPosition = Place("ArcherPlace", 3, 0, 16).transform;
        tutorial.bossTarget = Place("BossTarget", 0, 0, 22);
        tutorial.axemanAttackBossPosition = Place("AxemanAttack", -1, 0, 20).transform;
        tutorial.swordsmanAttackBossPosition = Place("SwordsmanAttack", 1, 0, 20).transform;
        tutorial.archerAttackBossPosition = Place("ArcherAttack", 0, 0, 17).transform;
        // The bats by the swordsman, and the boss, there from the start; the boss at once, as the script's dialogs
        // need it.
        tutorial.enemySpawnerFirst = Spawner("FirstSpawner", new Vector3(-3, 0, 4));
        tutorial.enemySpawnerBuddy1 = Spawner("Buddy1Spawner", new Vector3(0, 0, 12), "Bat", "Bat");
        tutorial.enemySpawnerBuddy2 = Spawner("Buddy2Spawner", new Vector3(3, 0, 14));
        tutorial.enemySpawnerLast = Spawner("LastSpawner", new Vector3(0, 0, 18));
        tutorial.enemySpawnerBoss = Spawner("BossSpawner", new Vector3(0, 0, 24), "TutorialBoss");
        tutorial.enemySpawnerBoss.birthTime = 0;
        tutorial.enemySpawnerOthers = Spawner("OthersSpawner", new Vector3(0, 0, 26));
        // The swordsman's ground (layer 8), where a touch sends the hero.
        GameObject swordsmanArea = Place("SwordsmanArea", 0, 0, 8);
        swordsmanArea.layer = 8;
        BoxCollider area = swordsmanArea.AddComponent<BoxCollider>();
        area.isTrigger = true;
        area.size = new Vector3(8, 2, 6);

        PlayMakerFSM fsm = story.AddComponent<PlayMakerFSM>();
        fsm.enabled = false;
        tutorial.playMakerFSM = fsm;
        // The boss, once it has come, for the boss fight to let go of (UnitStart).
        HutongGames.PlayMaker.FsmObject boss = fsm.FsmVariables.GetFsmObject("bossUnit");
        tutorial.enemySpawnerBoss.onEnemySpawned += enemy => boss.Value = enemy;
        HutongGames.PlayMaker.FsmOwnerDefault script = new HutongGames.PlayMaker.FsmOwnerDefault();
        HutongGames.PlayMaker.FsmOwnerDefault heroArea = new HutongGames.PlayMaker.FsmOwnerDefault();
        heroArea.gameObject = new HutongGames.PlayMaker.FsmGameObject { Value = swordsmanArea };
        Story(fsm.Fsm,
            Step("Deadman", Say(script, "deadman")),
            Step("TakeWeapon", Call(script, "TakeWeapon")),
            Step("BeforeSwordsman", Say(script, "before_swordsman.part1")),
            Step("BeforeSwordsman2", Say(script, "before_swordsman.part2")),
            Step("ToSwordsman", new HutongGames.PlayMaker.Actions.TriggerTest
            {
                triggerTester = heroArea,
                target = fsm.FsmVariables.GetFsmGameObject("HeroGO")
            }),
            Step("Swordsman", Say(script, "swordsman")),
            Step("AddSwordsman", Call(script, "AddSwordsman"), Call(script, "ShowHealthButton"), Call(script, "ShowHPTutorialArrow")),
            Step("SwordsmanHealed", Say(script, "swordsman_healed")),
            Step("Buddy1Fight", new HutongGames.PlayMaker.Actions.PropertyTest { gameObject = script, propertyName = "Buddy1EnemiesDead" }),
            Step("Archer", Say(script, "archer")),
            Step("AddArcher", Call(script, "AddArcher")),
            Step("Boss1", Say(script, "boss.part1")),
            Step("Boss2", Say(script, "boss.part2")),
            Step("Boss3", Say(script, "boss.part3")),
            Step("BossFight", Call(script, "MakePartyAttackBoss"), new HutongGames.PlayMaker.Actions.UnitStart { unit = boss },
                new HutongGames.PlayMaker.Actions.PropertyTest { gameObject = script, propertyName = "PartyDead" }),
            Step("Death", Call(script, "PlayDeathAnimation"), Call(script, "SaveTutorialProgress"),
                new HutongGames.PlayMaker.Actions.Wait { time = 1.5f }),
            Step("Mage1", Call(script, "MageTeleportAnimation"), Say(script, "mage.part1")),
            Step("Resurrect", Call(script, "ResurrectParty")),
            Step("Mage2", Say(script, "mage.part2")),
            Step("Leave", Call(script, "PartyTeleportAnimation"), new HutongGames.PlayMaker.Actions.Wait { time = 1 }),
            Step("Exit", Call(script, "ExitScene")));
    }

    /// <summary>A state of a story: its name and actions.</summary>
    static KeyValuePair<string, HutongGames.PlayMaker.FsmStateAction[]> Step(string name, params HutongGames.PlayMaker.FsmStateAction[] actions)
    {
        return new KeyValuePair<string, HutongGames.PlayMaker.FsmStateAction[]>(name, actions);
    }

    /// <summary>A machine whose states follow one another, each entered when the one before it is done.</summary>
    static void Story(HutongGames.PlayMaker.Fsm fsm, params KeyValuePair<string, HutongGames.PlayMaker.FsmStateAction[]>[] steps)
    {
        for (int i = 0; i < steps.Length; i++)
        {
            HutongGames.PlayMaker.FsmState state = fsm.AddState(steps[i].Key, steps[i].Value);
            if (i + 1 < steps.Length)
            {
                state.AddTransition(HutongGames.PlayMaker.Fsm.Finished, steps[i + 1].Key);
            }
        }
    }

    static HutongGames.PlayMaker.FsmStateAction Say(HutongGames.PlayMaker.FsmOwnerDefault library, string key)
    {
        return new HutongGames.PlayMaker.Actions.ShowDialog { dialogLibrary = library, libraryKey = key };
    }

    static HutongGames.PlayMaker.FsmStateAction Call(HutongGames.PlayMaker.FsmOwnerDefault target, string method, object parameter = null)
    {
        return new HutongGames.PlayMaker.Actions.SendMessage { gameObject = target, functionName = method, parameter = parameter };
    }

    /// <summary>
    /// A raid's gate, on the ground (layer 8), where a touch sends the hero: walking in, he is checked for the raid's
    /// scroll among his equipped ones. Without it, he is led to the gate's keeper, who offers it (BuyOneItemPopup);
    /// with it, the keeper wishes him luck (a tap goes on) and the gate loads the raid's arena. RaidEntrances and the
    /// gate's PlayMaker machine do it between them.
    /// </summary>
    static void Gate(string name, string sceneName, BaseItemType scroll, Vector3 position)
    {
        GameObject gate = Place(name, position.x, position.y, position.z);
        gate.layer = 8;
        BoxCollider trigger = gate.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(3, 2, 3);
        gate.AddComponent<LoadScene>().sceneName = sceneName;
        gate.AddComponent<SoundEffects>();
        gate.AddComponent<RaidEntrances>();
        GameObject keeper = Child(gate, name.Replace("Gate", "Keeper"));
        keeper.transform.localPosition = new Vector3(0, 0, -3);
        Child(keeper, "Dialog").AddComponent<DialogBlock>();
        HutongGames.PlayMaker.Fsm fsm = gate.AddComponent<PlayMakerFSM>().Fsm;
        HutongGames.PlayMaker.FsmOwnerDefault self = new HutongGames.PlayMaker.FsmOwnerDefault();
        fsm.AddState("Idle").AddTransition("OnTriggerEnter", "CheckScroll");
        fsm.AddState("CheckScroll", Call(self, "CheckScroll", (int)scroll))
            .AddTransition("HaveScroll", "GoodLuck").AddTransition("NoScroll", "ToKeeper");
        fsm.AddState("ToKeeper", Call(self, "ForceToGateMaster", keeper)).AddTransition("DialogFinished", "Idle");
        fsm.AddState("GoodLuck", Call(self, "GoodLuckDialog", keeper)).AddTransition("DialogFinished", "Enter");
        fsm.AddState("Enter", Call(self, "OnClick"));
    }

    /// <summary>A marked place of a scene.</summary>
    static GameObject Place(string name, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A spawner at that place, of those enemies' prefabs.</summary>
    static EnemySpawner Spawner(string name, Vector3 position, params string[] enemies)
    {
        EnemySpawner spawner = new GameObject(name).AddComponent<EnemySpawner>();
        spawner.transform.position = position;
        spawner.enemies = Array.ConvertAll(enemies, enemy => (GameObject)Resources.Load(enemy));
        return spawner;
    }

    /// <summary>A particle effect's prefab, of that name.</summary>
    static GameObject Effect(string name)
    {
        return (GameObject)Resources.Load(name);
    }

    /// <summary>
    /// The world map: a flag for each of the first missions, and a sign for each special place (the town, the
    /// castle, the tower, the dungeons); the camera that the finger drags.
    /// </summary>
    static void MapScene()
    {
        MapGameManager manager = GameScene<MapGameManager>(false);
        Camera camera = Camera.main;
        FollowFinger drag = camera.gameObject.AddComponent<FollowFinger>();
        MapController map = manager.gameObject.AddComponent<MapController>();
        map.cam = camera;
        map.materials = new[] { new Material(), new Material(), new Material(), new Material() };
        map.flags = new[]
        {
            Flag("Forest1", "Forest1", LevelFlag.FlagType.Feet, drag, MissionDetailsOf(LevelProgressType.Forest1)),
            Flag("Forest2", "Forest2", LevelFlag.FlagType.Swords, drag, MissionDetailsOf(LevelProgressType.Forest2)),
            Flag("Forest3", "Forest3", LevelFlag.FlagType.Skull, drag, MissionDetailsOf(LevelProgressType.Forest3))
        };
        // The fog's mask for each open level, as many as the game's missions (the map reads the mask of the saved
        // level even past the flags that the example has).
        map.levelMasks = new Texture2D[30];
        for (int i = 0; i < map.levelMasks.Length; i++) map.levelMasks[i] = new Texture2D(4, 4);
        map.signs = new[]
        {
            Flag("Home", SpecialLocations.SCENE_HOME, LevelFlag.FlagType.Obelisk, drag, null),
            Flag("Castle", SpecialLocations.SCENE_CASTLE, LevelFlag.FlagType.Obelisk, drag, null),
            Flag("Tower", SpecialLocations.SCENE_TOWER, LevelFlag.FlagType.Obelisk, drag, null),
            Flag("DungeonDesert", SpecialLocations.SCENE_DUNGEON_DESERT, LevelFlag.FlagType.Obelisk, drag, null),
            Flag("DungeonSwamp", SpecialLocations.SCENE_DUNGEON_SWAMP, LevelFlag.FlagType.Obelisk, drag, null)
        };
        map.openSceneCastle = Child(map.gameObject, "OpenCastle").AddComponent<UIButton>();
        map.openSceneCastle.gameObject.AddComponent<LoadScene>().sceneName = SpecialLocations.SCENE_CASTLE;
        map.openSceneTower = Child(map.gameObject, "OpenTower").AddComponent<UIButton>();
        map.openSceneTower.gameObject.AddComponent<LoadScene>().sceneName = SpecialLocations.SCENE_TOWER;
    }

    /// <summary>A map flag: the mesh that shows its kind and state, its label, and the scene it leads to.</summary>
    static LevelFlag Flag(string name, string sceneName, LevelFlag.FlagType type, FollowFinger drag, MissionDetails details)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<BoxCollider>();
        Child(go, "Fall").AddComponent<Animation>();
        LevelFlag flag = go.AddComponent<LevelFlag>();
        flag.meshFilter = go.AddComponent<MeshFilter>();
        flag.meshFilter.mesh.uv = new[] { Vector2.zero, new Vector2(1, 1) };
        flag.flagLabePrefab = (GameObject)Resources.Load("FlagLabel");
        flag.sceneName = sceneName;
        flag.flagType = type;
        flag.dragScript = drag;
        flag.missionDetails = details;
        if (details == null)
        {
            // A special place's sign has no mission. (A destroyed object stands for the empty field, which the
            // engine stand-in would fill with a placeholder.)
            flag.missionDetails = new MissionDetails();
            UnityEngine.Object.DestroyImmediate(flag.missionDetails);
        }
        return flag;
    }

    /// <summary>A mission of the forest: its bats grow a level with each mission.</summary>
    static MissionDetails MissionDetailsOf(LevelProgressType level)
    {
        return Details(level.ToString(), level, Enemy(MobType.Bat, (int)level + 1));
    }

    /// <summary>
    /// A level of enemies: the game manager's spawner (by default two bats, one on each side), the teleport that
    /// opens when they are dead.
    /// </summary>
    static T Level<T>(MissionDetails details, EnemySpawner spawner = null) where T : BaseGameManager
    {
        T manager = GameScene<T>();
        manager.details = details;
        manager.teleportPrefab = (GameObject)Resources.Load("FinishTeleport");
        manager.teleportTransform = new GameObject("TeleportPlace").transform;
        manager.teleportTransform.position = new Vector3(0, 0, -6);
        if (spawner == null)
        {
            spawner = new GameObject("Spawner").AddComponent<EnemySpawner>();
            spawner.transform.position = new Vector3(0, 0, 6);
            Child(spawner.gameObject, "Left").transform.localPosition = new Vector3(-2, 0, 0);
            Child(spawner.gameObject, "Right").transform.localPosition = new Vector3(2, 0, 0);
            spawner.enemies = new[] { (GameObject)Resources.Load("Bat"), (GameObject)Resources.Load("Bat") };
        }
        manager.enemySpawner = spawner;
        // The field ahead of the party, on the ground (layer 8), where a touch walks the hero to the enemies.
        GameObject field = new GameObject("Field");
        field.layer = 8;
        field.transform.position = new Vector3(0, 0, 5);
        BoxCollider ground = field.AddComponent<BoxCollider>();
        ground.isTrigger = true;
        ground.size = new Vector3(12, 2, 8);
        Path();
        new GameObject("WinMission").AddComponent<WinMission>();
        return manager;
    }

    /// <summary>The arrow at the hero's feet that shows the way.</summary>
    static void Path()
    {
        PathShower path = new GameObject("PathShower").AddComponent<PathShower>();
        path.arrow = Child(path.gameObject, "Arrow");
    }

    /// <summary>A wave of bats, that many at the spawner's point of that name, standing.</summary>
    static Wave Wave(string point, int bats)
    {
        return Wave(new[] { point }, Enemies("Bat", bats, 0));
    }

    /// <summary>A wave: its enemies, standing, at the spawner's points of those names in turn.</summary>
    static Wave Wave(string[] points, params Wave.EnemyInfo[] enemies)
    {
        Wave wave = new Wave();
        wave.spawnPoints = points;
        wave.enemiesInfo = enemies;
        wave.spawnType = SpawnType.WithoutJump;
        return wave;
    }

    /// <summary>That many of a wave's enemies of a prefab; those of a higher priority come first.</summary>
    static Wave.EnemyInfo Enemies(string prefab, int count, int priority)
    {
        return new Wave.EnemyInfo { prefab = (GameObject)Resources.Load(prefab), count = count, priority = priority };
    }

    /// <summary>
    /// The waves of the third forest mission. A young hero meets a big bat ahead of two small ones, at the den and
    /// the thicket in turn, then two more in the thicket once those are dead (or half a minute on); an older hero,
    /// four big bats at the den.
    /// </summary>
    static WaveEnemySpawner ForestWaves()
    {
        WaveEnemySpawner spawner = new GameObject("Spawner").AddComponent<WaveEnemySpawner>();
        spawner.transform.position = new Vector3(0, 0, 6);
        spawner.delaySpawn = 1;
        Child(spawner.gameObject, "Den").transform.localPosition = new Vector3(-3, 0, 0);
        Child(spawner.gameObject, "Thicket").transform.localPosition = new Vector3(3, 0, 0);
        Wave first = Wave(new[] { "Den", "Thicket" }, Enemies("Bat", 2, 0), Enemies("BigBat", 1, 5));
        first.waveRespawnTime = 30;
        WavePreset young = Preset(first, Wave(new[] { "Thicket" }, Enemies("Bat", 2, 0)));
        young.maxLevel = 4;
        WavePreset older = Preset(Wave(new[] { "Den" }, Enemies("BigBat", 4, 0)));
        older.minLevel = 5;
        spawner.wavePresets = new[] { young, older };
        return spawner;
    }

    static WavePreset Preset(params Wave[] waves)
    {
        WavePreset preset = new WavePreset();
        preset.waves = waves;
        return preset;
    }

    /// <summary>A raid's arena: its manager with the bosses that the room's maker brings, and the teleport out.</summary>
    static T Raid<T>(LevelProgressType raid, params string[] bosses) where T : NetworkGameManager
    {
        T manager = GameScene<T>();
        manager.details = Details(raid.ToString(), raid);
        manager.teleportPrefab = (GameObject)Resources.Load("FinishTeleport");
        manager.teleportTransform = new GameObject("TeleportPlace").transform;
        manager.teleportTransform.position = new Vector3(0, 0, -6);
        manager.bossPrefabs = bosses;
        manager.bossPlaces = Array.ConvertAll(bosses, boss => new GameObject(boss + "Place").transform);
        for (int i = 0; i < bosses.Length; i++)
        {
            manager.bossPlaces[i].position = new Vector3(4 * i, 0, 8);
        }
        return manager;
    }

    /// <summary>A raid's boss, made over the network: an enemy with its view and its specials.</summary>
    static GameObject Boss<T>(string name, params string[] specials) where T : BaseEnemy
    {
        GameObject boss = EnemyPrefab<T>(name);
        boss.AddComponent<PhotonView>();
        T unit = boss.GetComponent<T>();
        foreach (string special in specials)
        {
            // The values that the bosses' specials read: how often one is chosen, how far and hard it strikes.
            Special ability = Ability(special, AbilityType.Directional,
                "rate 1 range 4 knockback 2 damageMultiplier 2 groundDamageMultiplier 1 ballCount 3 damagePercent 20");
            ability.manaCost = 0;
            ability.cooldown = 30;
            unit.specials.Add(ability);
        }
        MovingNetworkBoss moving = unit as MovingNetworkBoss;
        if (moving != null)
        {
            moving.nickNamePrefab = (GameObject)Resources.Load("NickNamePanel");
        }
        return boss;
    }

    /// <summary>
    /// An enemy as its prefab holds it: the hero's parts, its clips (Units.cs), its targets the heroes, and its health bar.
    /// </summary>
    static GameObject EnemyPrefab<T>(string name) where T : BaseEnemy
    {
        GameObject enemy = new GameObject(name);
        enemy.AddComponent<CapsuleCollider>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<EnemiesCollector>().targetEnemyTypes = new[] { UnitType.Hero, UnitType.NetworkHero };
        Clips(Model(enemy).transform.Find("Model").gameObject, EnemyClips(typeof(T)));
        enemy.AddComponent<SoundEffects>();
        T unit = enemy.AddComponent<T>();
        unit.armor = enemy.transform.Find("Model").gameObject;
        unit.hudHealthBarPrefab = (GameObject)Resources.Load("EnemyHealthBar");
        return enemy;
    }

    static MissionDetails.EnemyDetails Enemy(MobType type, int minLevel)
    {
        MissionDetails.EnemyDetails enemy = new MissionDetails.EnemyDetails();
        enemy.type = type;
        enemy.minLevel = minLevel;
        return enemy;
    }

    /// <summary>
    /// What every game scene holds: its game manager, the UI root, the main camera (which follows the heroes
    /// where there are any), and the parent of what the level makes.
    /// </summary>
    static T GameScene<T>(bool followHeroes = true) where T : BaseGameManager
    {
        GameUI();
        ((UIManager)UnityEngine.Object.FindObjectOfType(typeof(UIManager))).DialogPanelPrefab = (GameObject)Resources.Load("DialogPanel");
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        // Looking down at the heroes from where it follows them.
        camera.transform.rotation = Quaternion.Euler(53, 0, 0);
        camera.AddComponent<Camera>();
        if (followHeroes)
        {
            camera.AddComponent<CameraFollowTargets>();
        }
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
        return Npc<NPC>(name, type, screen, position);
    }

    static T Npc<T>(string name, NpcType type, NPC.ScreenNames screen, Vector3 position) where T : NPC
    {
        GameObject go = new GameObject(name);
        go.layer = 17;
        go.AddComponent<CapsuleCollider>();
        BaseUnitAnimationRunner runner = Model(go);
        T npc = go.AddComponent<T>();
        npc.animationRunner = runner;
        npc.signPanelPrefab = (GameObject)Resources.Load("NPCSign");
        npc.transform.position = position;
        npc.npcType = type;
        npc.screenName = screen;
        npc.useNPCScreen = false;
        return npc;
    }

    /// <summary>
    /// A thing to pick up, lying on the ground (layer 8), where a touch sends the hero: its trigger, which he walks
    /// into, its mesh with the clip it is thrown with, and the sounds of its pick-up.
    /// </summary>
    static T Loot<T>(string name) where T : BaseLootItem
    {
        GameObject loot = new GameObject(name);
        loot.layer = 8;
        BoxCollider trigger = loot.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        Animation thrown = Child(loot, "Mesh").AddComponent<Animation>();
        thrown.clip = new AnimationClip();
        thrown.gameObject.AddComponent<Renderer>();
        loot.AddComponent<SoundEffects>();
        T item = loot.AddComponent<T>();
        item.anim = thrown;
        item.triggerCollider = trigger;
        return item;
    }

    /// <summary>A place of the magic box's coffer, with the place of its crystal before it, toward the town's middle.</summary>
    static Transform CofferPlace(string name, float x, float towardMiddle)
    {
        GameObject place = Place(name, x, 0, 0);
        Child(place, "DiamondPosition").transform.localPosition = new Vector3(towardMiddle, 0, 0);
        return place.transform;
    }

    /// <summary>A crystal of health or mana, with the particles of its glow.</summary>
    static GameObject Crystal(string name, Lootable type)
    {
        CrystalController crystal = Loot<CrystalController>(name);
        crystal.type = type;
        crystal.effects = Child(crystal.gameObject, "Effects");
        crystal.effects.AddComponent<ParticleSystem>();
        return crystal.gameObject;
    }

    static GameObject Mark(string name)
    {
        GameObject mark = new GameObject(name);
        Child(mark, "Model").AddComponent<Animation>().clip = new AnimationClip { name = "Show" };
        return mark;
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
