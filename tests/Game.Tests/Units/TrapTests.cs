using Epic.DataCommon.Types;
using Game.Tests.Modes;
using UnityEngine;
using Xunit;

namespace Game.Tests.Units
{
    /// <summary>
    /// A level's moving trap, in a mission as the program plays it: it hits the units it runs into, by its level
    /// in the mission against theirs, and stops once the mission's enemies are dead.
    /// </summary>
    public class TrapTests : ModesTest
    {
        [Fact]
        public void TrapHitsTheUnitItRunsIntoByItsLevelAndStopsWhenTheEnemiesAreDead()
        {
            Play();
            SceneLoader.LoadScene("Forest1");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Forest1" && Hero.instance != null));
            Assert.True(RunUntil(() => BaseUnit.all.Exists(unit => unit is BaseEnemy)));
            MissionDetails.EnemyDetails trapLevel = new MissionDetails.EnemyDetails();
            trapLevel.type = MobType.DynamicTrap;
            trapLevel.minLevel = 3;
            BaseGameManager.current.details.enemies.Add(trapLevel);

            GameObject trap = new GameObject("DynamicTrap");
            trap.transform.position = Hero.Position + new Vector3(0, 0, -10);
            trap.AddComponent<BoxCollider>().isTrigger = true;
            trap.AddComponent<DynamicTrap>();
            EngineHost.RunFrame();
            float hp = Hero.Unit.hp;

            trap.transform.position = Hero.Position;
            EngineHost.RunFrame();
            // 50 and 1 for each of its 3 levels, a tenth more for each level it stands above the hero, less his defence.
            float damage = 53 * (1 + 0.1f * (3 - Hero.Unit.level)) - Hero.Unit.FinalStats.def;
            Assert.Equal(hp - damage, Hero.Unit.hp, 3);
            // Only running into it hurts.
            EngineHost.RunFrame();
            Assert.Equal(hp - damage, Hero.Unit.hp, 3);

            BaseUnit.all.FindAll(unit => unit is BaseEnemy).ForEach(enemy => enemy.ApplyDamage(1e6f, Vector3.zero, 0, null));
            EngineHost.RunFrames(2);
            Assert.False(trap.collider.enabled);
        }
    }
}
