using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P12: the raids, from the castle's gates, which let a hero with the raid's scroll through: the dark knights'
    /// bosses brought over the network, their moves told to the other players; the dragon asleep in its lair until
    /// the party stands in it; each raid's finish and reward.
    /// </summary>
    public class RaidTests : ModesTest
    {
        /// <summary>The remote calls that the game has sent to the other players, by method name.</summary>
        private List<string> Rpcs()
        {
            List<string> names = new List<string>();
            foreach (OperationRequest request in recording.requests)
            {
                foreach (object value in request.Parameters.Values)
                {
                    object[] data = value as object[];
                    if (data != null && data.Length == 3 && data[1] is string)
                    {
                        names.Add((string)data[1]);
                    }
                }
            }
            return names;
        }

        [Fact]
        public void AGateOffersItsScrollToAHeroWithoutItAndLetsAHeroWithItThrough()
        {
            Play();
            SceneLoader.LoadScene(SpecialLocations.SCENE_CASTLE);
            Assert.True(RunUntil(() => Application.loadedLevelName == "Castle" && Hero.instance != null, 20));

            // Without the dark knights' scroll the hero is led to the gate's keeper, who offers it.
            EngineHost.Touch(GameObject.Find("NazgulGate"));
            BuyOneItemPopup offer = null;
            Assert.True(RunUntil(() => (offer = Find<BuyOneItemPopup>()) != null));
            Assert.Equal((int)BaseItemType.AntiDarkKnightScroll, offer.Slot.SlotItem.baseItemID);
            Assert.Equal("Castle", Application.loadedLevelName);

            // Bought, it shows in the inventory's scrolls, where the hero puts it on.
            Click(offer.GetComponentInChildren<ButtonForward>());
            Click(AlertButton("Screens:Alert.Buy"));
            Assert.Equal(NPC.ScreenNames.Inventory, ScreenController.CurrentScreen);
            Click(Array.Find(FindAll<UIInventorySlot>(), slot => slot.SlotItem != null && slot.SlotItem.baseItemID == (int)BaseItemType.AntiDarkKnightScroll));
            Assert.NotEmpty(AccountState.CurrentHero.HeroInventory.GetEquipedItems(SlotType.Scroll));
            ScreenController.Close();

            // With it, the keeper wishes him luck, and a tap on leads into the raid.
            EngineHost.Touch(GameObject.Find("NazgulGate"));
            GameObject luck = GameObject.Find("NazgulKeeper").GetComponentInChildren<DialogBlock>().dialogPanel.gameObject;
            Assert.True(RunUntil(() => luck.activeSelf));
            EngineHost.RunFor(1);
            EngineHost.Touch(GameObject.Find("NazgulKeeper"));
            Assert.True(RunUntil(() => Application.loadedLevelName == "BrokenCastle", 20));
        }

        [Fact]
        public void TheNazgulsRaidBringsItsBossesTellsTheirMovesAndSendsTheRaidsFinish()
        {
            Play();
            SceneLoader.LoadScene(SpecialLocations.SCENE_CASTLE);
            Assert.True(RunUntil(() => Application.loadedLevelName == "Castle" && Hero.instance != null, 20));
            GameObject.Find("NazgulGate").SendMessage("OnClick");
            Assert.True(RunUntil(() => Application.loadedLevelName == "BrokenCastle" && Hero.instance != null, 20));
            Assert.StartsWith("NazgulArena", PhotonNetwork.room.name);
            Assert.True(AccountState.isRaid);

            // The room's maker brought both bosses; the master runs them and tells the others.
            List<BaseEnemy> bosses = null;
            Assert.True(RunUntil(() => (bosses = BaseUnit.all.FindAll(unit => unit is MovingNetworkBoss).ConvertAll(unit => (BaseEnemy)unit)).Count == 2));
            Assert.True(RunUntil(() => Rpcs().Contains("NetworkStartRun"), 10));

            bosses.ForEach(Kill);
            Assert.True(RunUntil(() => BaseGameManager.current.isMisionEnded));
            Assert.Contains("NetworkPushEvent", Rpcs());

            EngineHost.Touch(GameObject.Find("FinishTeleport(Clone)"));
            Assert.True(RunUntil(() => Sent(CustomOperationCode.FinishRaid) == 1, 20));

            // The level 3 nazguls' reward: 30 gold, a tooth, a point of reputation, and 500 experience to the leader.
            Assert.True(RunUntil(() => AccountState.Funds.Gold == 2530));
            Assert.Equal(1, AccountState.Funds.Teeth);
            Assert.Equal(1, AccountState.ReputationAmount);
            Assert.Equal(500, Accounts[AccountState.Id].Leader.Exp);
        }

        [Fact]
        public void TheDragonSleepsUntilThePartyStandsInItsLairAndItsDeathSendsTheRaidsFinish()
        {
            Play();
            SceneLoader.LoadScene(SpecialLocations.SCENE_CASTLE);
            Assert.True(RunUntil(() => Application.loadedLevelName == "Castle" && Hero.instance != null, 20));
            GameObject.Find("DragonGate").SendMessage("OnClick");
            Assert.True(RunUntil(() => Application.loadedLevelName == "SyncArena" && Hero.instance != null, 20));
            Assert.StartsWith("DragonArena", PhotonNetwork.room.name);

            // Away from its lair the party leaves the dragon asleep; walked in, the dragon wakes and the lair closes.
            NetworkDragonBoss dragon = null;
            Assert.True(RunUntil(() => (dragon = Find<NetworkDragonBoss>()) != null));
            EngineHost.RunFor(2);
            Assert.True(dragon.InState("sleep"));
            EngineHost.Touch(GameObject.Find("Lair"));
            Assert.True(RunUntil(() => !dragon.InState("sleep"), 20));
            Assert.False(NetworkAreaTrigger.colliderTrigger.enabled);

            // Its wake-up ends with its clip's AwakeFinished event (which the stand-in's clips do not carry), then
            // it fights, and falls.
            dragon.SendMessage("OnAnimationEvent", "AwakeFinished");
            EngineHost.RunFrame();
            Assert.False(dragon.InState("awake"));
            Kill(dragon);
            Assert.True(RunUntil(() => BaseGameManager.current.isMisionEnded));
            EngineHost.Touch(GameObject.Find("FinishTeleport(Clone)"));
            Assert.True(RunUntil(() => Sent(CustomOperationCode.FinishRaid) == 1, 20));
        }
    }
}
