using Epic.DataCommon.Types;
using Game.Tests.Modes;
using UnityEngine;
using Xunit;

namespace Game.Tests.Units
{
    /// <summary>
    /// A level's moving trap, in a mission as the program plays it: it starts after its delay, then hits the units
    /// it runs into, by its level in the mission against theirs, and stops once the mission's enemies are dead.
    /// </summary>
    public class TrapTests : ModesTest
    {
        [Fact]
        public void TrapStartsAfterItsDelayThenHitsTheUnitItRunsIntoByItsLevelAndStopsWhenTheEnemiesAreDead()
        {
            Play();
            SceneLoader.LoadScene("Forest1");
            Assert.True(RunUntil(() => Application.loadedLevelName == "Forest1" && Hero.instance != null));
            Assert.True(RunUntil(() => BaseUnit.all.Exists(unit => unit is BaseEnemy)));
            MissionDetails.EnemyDetails trapLevel = new MissionDetails.EnemyDetails();
            trapLevel.type = MobType.DynamicTrap;
            trapLevel.minLevel = 3;
            BaseGameManager.current.details.enemies.Add(trapLevel);

            // Its prefab waits for its start: no hurt, no effect.
            GameObject trap = new GameObject("DynamicTrap");
            trap.transform.position = Hero.Position + new Vector3(0, 0, -10);
            BoxCollider box = trap.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.enabled = false;
            ParticleSystem effect = new GameObject("Effect").AddComponent<ParticleSystem>();
            effect.transform.parent = trap.transform;
            effect.enableEmission = false;
            trap.AddComponent<DynamicTrap>().effects.Add(effect);
            EngineHost.RunFor(1.9f);
            Assert.False(box.enabled);

            // Two seconds on, it starts.
            EngineHost.RunFor(0.2f);
            Assert.True(box.enabled);
            Assert.True(effect.enableEmission);
            float hp = Hero.Unit.hp;
            trap.transform.position = Hero.Position;
            EngineHost.RunFrame();
            // 50 and 1 for each of its 3 levels, a tenth more for each level it stands above the hero, less his defence.
            float damage = 53 * (1 + 0.1f * (3 - Hero.Unit.level)) - Hero.Unit.FinalStats.def;
            Assert.Equal(hp - damage, Hero.Unit.hp, 3);
            // Only running into it hurts.
            EngineHost.RunFrame();
            Assert.Equal(hp - damage, Hero.Unit.hp, 3);

            BaseUnit.all.FindAll(unit => unit is BaseEnemy).ForEach(Kill);
            EngineHost.RunFrames(2);
            Assert.False(box.enabled);
            Assert.False(effect.enableEmission);
        }
    }
}
