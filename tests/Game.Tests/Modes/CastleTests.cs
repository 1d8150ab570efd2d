using System.Linq;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P11: the castle's floors, shared by the players on them, and its elevator.
    /// </summary>
    public class CastleTests : ModesTest
    {
        [Fact]
        public void TheCastleJoinsTheOfferedFloorAndItsElevatorListsTheFloorsAndTakesThePartyToAnother()
        {
            Play();
            SceneLoader.LoadScene(SpecialLocations.SCENE_CASTLE);
            Assert.True(RunUntil(() => Application.loadedLevelName == "Castle" && Hero.instance != null, 20));
            // From the map, the castle takes the floor the server offers: with no one in the castle, the first.
            Assert.Equal(1, CastleGameManager.CurrentFloor);
            Assert.Equal("CastleFloor1", PhotonNetwork.room.name);
            EngineHost.RunFor(2);

            // The hero walks into the elevator, which lists the floors.
            EngineHost.Touch(GameObject.Find("ElevatorTrigger"));
            ChooseLevelUI chooser = null;
            Assert.True(RunUntil(() => (chooser = Find<ChooseLevelUI>()) != null, 10));
            Assert.True(RunUntil(() => Find<ChooseLevelItem>() != null));
            Assert.Equal(1, Find<ChooseLevelItem>().level);

            // A floor typed in: the party rides there, into that floor's room.
            chooser.levelInput.text = "3";
            chooser.SendMessage("OnSubmit");
            Assert.True(RunUntil(() => PhotonNetwork.room != null && PhotonNetwork.room.name == "CastleFloor3" && !CastleGameManager.changingLevel, 20));
            Assert.Equal(3, CastleGameManager.CurrentFloor);
        }

        [Fact]
        public void AHeroEquippedInTheCastleIsWornSoByItsCopyAtTheOtherPlayers()
        {
            Play();
            SceneLoader.LoadScene(SpecialLocations.SCENE_CASTLE);
            Assert.True(RunUntil(() => Application.loadedLevelName == "Castle" && NetworkHero.Get != null, 20));

            // The inventory's sync tells the other players the hero's weapon and armour, each its slot, item and level.
            Inventory inventory = AccountState.CurrentHero.HeroInventory;
            inventory.Sync(AccountState.CurrentHero.Type);
            object[] call = recording.requests.Select(request => request.Parameters.Values.OfType<object[]>().FirstOrDefault())
                .LastOrDefault(data => data != null && data.Length == 3 && (data[1] as string) == "EquipmentChanged");
            Assert.NotNull(call);
            int[] equipment = (int[])((object[])call[2])[0];
            InvGameItem weapon = inventory.GetEquipedItem(EquippedSlotType.Weapon);
            InvGameItem armour = inventory.GetEquipedItem(EquippedSlotType.Armor);
            Assert.Equal(new[] { (int)EquippedSlotType.Weapon, weapon.baseItemID, weapon.ItemLevelOrCount,
                (int)EquippedSlotType.Armor, armour.baseItemID, armour.ItemLevelOrCount }, equipment);

            // A copy that gets the call wears the weapon told (here the crystal axe).
            NetworkHero.Get.SendMessage("EquipmentChanged", new[] { (int)EquippedSlotType.Weapon, 10, 0 });
            Assert.Equal(InvDatabase.Instance.GetItem(10).attachment.name + "(Clone)", Hero.Unit.weapon.name);
        }
    }
}
