using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    /// <summary>
    /// P30: the intro fight, its story told by the PlayMaker machine on TutorialScript, to the main menu.
    /// </summary>
    public class IntroTutorialTests : ModesTest
    {
        [Fact]
        public void TheIntroFightTellsItsStoryAStepAtATimeAndEndsInTheMainMenu()
        {
            SceneLoader.LoadScene("Tutorial");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Tutorial" && Hero.instance != null, 20));
            PlayMakerFSM fsm = Find<PlayMakerFSM>();
            Assert.Equal(HeroType.AxeMan, Hero.Unit.GetHeroType());
            Assert.Equal(1, (int)AccountState.HealthPotions);

            // The player reads each phrase and taps on; walks to the swordsman and heals him with the one potion;
            // fights the bats at his side; then, at the boss, taps no more: the boss, let go, strikes the party down.
            List<string> states = new List<string>();
            int partySize = 0;
            for (int i = 0; i < 600 && Application.loadedLevelName == "Tutorial"; i++)
            {
                string state = fsm.Fsm.ActiveState == null ? null : fsm.Fsm.ActiveState.Name;
                if (state != null && (states.Count == 0 || states[states.Count - 1] != state))
                {
                    states.Add(state);
                }
                switch (state)
                {
                    case "ToSwordsman":
                        EngineHost.Touch(GameObject.Find("SwordsmanArea"));
                        EngineHost.RunFor(0.5f);
                        break;
                    case "SwordsmanHealed":
                        if (AccountState.HealthPotions == 1)
                        {
                            UIManager.TheMainUI.heathButtonCooldown.SendMessage("OnClick");
                            Assert.Equal(Hero.Unit.BaseStats.hp, Hero.Unit.hp);
                            Assert.Equal(0, (int)AccountState.HealthPotions);
                        }
                        break;
                    // The bats may fall to the party's blows before the machine waits for them.
                    case "Buddy1Fight":
                    case "Archer":
                        partySize = new List<BaseCharacter>(Hero.Characters).Count;
                        BaseUnit.all.FindAll(unit => unit is BatEnemy && !unit.IsDead).ForEach(Kill);
                        break;
                }
                if (!states.Contains("BossFight"))
                {
                    EngineHost.Touch(fsm.gameObject);
                }
                EngineHost.RunFor(0.5f);
            }

            Assert.Equal(new[] { "Deadman", "ToSwordsman", "Swordsman", "Archer", "BossFight", "Mage1", "Mage2" },
                states.FindAll(state => state == "Deadman" || state == "ToSwordsman" || state == "Swordsman"
                    || state == "Archer" || state == "BossFight" || state == "Mage1" || state == "Mage2"));
            // The swordsman led the party of two against the bats.
            Assert.Equal(2, partySize);
            Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenu", 20));
            Assert.True(AccountState.Progress.Tutorial);
        }
    }
}
