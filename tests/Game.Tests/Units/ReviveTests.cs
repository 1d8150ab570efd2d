using System.Collections.Generic;
using Epic.DataCommon.Types;
using Game.Tests.Modes;
using UnityEngine;
using Xunit;

namespace Game.Tests.Units
{
    /// <summary>
    /// A fallen hero of the party brought back in a mission by the scroll of revival from the HUD's bag, which is
    /// refused while the whole party stands.
    /// </summary>
    public class ReviveTests : ModesTest
    {
        [Fact]
        public void ScrollOfRevivalBringsAFallenBuddyBackHomeAndIsRefusedWhileThePartyStands()
        {
            Play();
            Inventory inventory = AccountState.CurrentHero.HeroInventory;
            List<InvGameItem> bought = null;
            inventory.BuyItem(InvDatabase.Instance.GetItem((int)BaseItemType.ReviveBuddies), (response, items) => bought = items);
            Assert.True(RunUntil(() => bought != null));
            inventory.EquipItem(bought[0], EquippedSlotType.Scroll1);
            SceneLoader.LoadScene("Forest1");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Forest1" && Hero.instance != null));
            Assert.True(RunUntil(() => BaseUnit.all.Exists(unit => unit is BaseEnemy)));
            // The mission opens the bag a moment after it starts.
            EngineHost.RunFor(3);

            // While the whole party stands, the scroll is kept.
            Tap("BagItem.OnClick");
            Assert.Single(inventory.GetEquipedItems(SlotType.Scroll));

            // A buddy falls away from the party.
            Buddy buddy = Hero.party[0];
            buddy.transform.position += new Vector3(4, 0, 4);
            Kill(buddy.unit);
            EngineHost.RunFrame();
            Assert.True(buddy.unit.IsDead);
            Vector3 home = buddy.HomePosition;
            Assert.True(EngineHost.Tap("BagItem.OnClick"));
            EngineHost.RunFrame();

            // Used up, it brings the buddy back to his place by the hero, whole.
            Assert.Empty(inventory.GetEquipedItems(SlotType.Scroll));
            Assert.False(buddy.unit.IsDead);
            Assert.True(buddy.unit.InState("idle"));
            Assert.Equal(buddy.unit.BaseStats.hp, buddy.unit.hp);
            Assert.Equal(home, buddy.transform.position);
        }
    }
}
