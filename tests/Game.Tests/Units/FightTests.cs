/*
 * Runs whole fight scenes with units built by UnitWorld inside Load, then drives the frame loop
 * and fires clip events by hand. Each unit's target list decides whom it fights; the tests set
 * type, stats and ranges to steer units between idle, run, attack, special and death. Every hp
 * check follows a hand-sent ApplyDamage event, and further attacks follow a hand-sent
 * AttackFinished.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.Units.UnitWorld;

namespace Game.Tests.Units
{
    /// <summary>
    /// The fight, with units built as prefabs and the frame loop running: attacks, chases, deaths and
    /// loot, buffs, a boss's special, a trap and a revive.
    /// </summary>
    public class FightTests : GameTest
    {
        [Fact]
        public void HeroAttackDamagesEnemyByItsStats()
        {
            AxeMan axeMan = null;
            BatEnemy bat = null;
            Load(() =>
            {
                axeMan = Unit<AxeMan>("AxeMan", Vector3.zero, Enemies);
                // Marked Hero so the bat, which targets heroes, takes it as a foe, while its own
                // targets are enemies.
                axeMan.type = UnitType.Hero;
                axeMan.str = 30;
                bat = Unit<BatEnemy>("Bat", new Vector3(0, 0, 1), Heroes);
                bat.def = 5;
                bat.str = 0;
            });

            // Two frames let the axe man find the adjacent bat and start its first attack clip.
            EngineHost.RunFrames(2);
            Assert.True(axeMan.InState("attack"));
            Assert.Equal("attack1", axeMan.animationRunner.currentAnimationName);

            AnimationEvent(axeMan, "ApplyDamage");

            // Strength 30 less defence 5.
            Assert.Equal(75f, bat.hp);
        }

        [Fact]
        public void EnemyGoesFromIdleToChaseToAttack()
        {
            AxeMan axeMan = null;
            BatEnemy bat = null;
            Load(() =>
            {
                axeMan = Unit<AxeMan>("AxeMan", new Vector3(0, 0, 8), Enemies);
                axeMan.type = UnitType.Hero;
                // Zero ranges keep the axe man from reaching for the bat, so only the bat moves.
                axeMan.attackRange = 0;
                axeMan.visibleRange = 0;
                // With the axe man inactive the bat has nothing to chase and stays idle.
                axeMan.gameObject.SetActive(false);
                bat = Unit<BatEnemy>("Bat", Vector3.zero, Heroes);
                // No knockback, so the hit leaves the axe man where the bat reached him.
                bat.knockBackPower = 0;
            });

            EngineHost.RunFrames(2);
            Assert.True(bat.InState("idle"));

            // The hero comes into the level.
            axeMan.gameObject.SetActive(true);
            EngineHost.RunFrame();
            Assert.True(bat.InState("run"));
            Assert.Same(axeMan, bat.targetEnemy);

            // Three seconds to close the 8 units and stop within attack range.
            EngineHost.RunFor(3);
            Assert.True(bat.InState("attack"));
            Assert.True(Vector3.Distance(bat.transform.position, axeMan.transform.position) < bat.attackRange);

            // The bat hits with the attack clip's event, and the clip's end starts the next attack.
            AnimationEvent(bat, "ApplyDamage");
            // One hit takes the axe man from 100 hp to 90.
            Assert.Equal(90f, axeMan.hp);
            AnimationEvent(bat, "AttackFinished");
            EngineHost.RunFrames(2);
            Assert.True(bat.InState("attack"));
            Assert.Equal(2, bat.attack);
        }

        [Fact]
        public void KilledEnemyDiesAndDropsLoot()
        {
            AxeMan axeMan = null;
            BatEnemy bat = null;
            List<object> deaths = new List<object>();
            Load(() =>
            {
                new GameObject("EffectsManager").AddComponent<EffectsManager>().soundManeger = new GameObject("Sounds").AddComponent<SoundEffects>();
                axeMan = Unit<AxeMan>("AxeMan", Vector3.zero, Enemies);
                new GameObject("OnlyLight").transform.parent = axeMan.transform;
                axeMan.gameObject.AddComponent<Hero>();
                axeMan.str = 200;
                bat = Unit<BatEnemy>("Bat", new Vector3(0, 0, 1), Heroes);
                bat.SetLevel(10);
                MobLootGenerator loot = bat.gameObject.AddComponent<MobLootGenerator>();
                // With all weight on the first entry, the single drop is a pile of coins.
                loot.lootProbability = new float[] { 1, 0, 0, 0, 0, 0, 0 };
                loot.baseGold = 100;
                bat.lootGenerator = loot;
            });
            // The observer records each OnEnemyDeath sender, so a second notice for the bat would
            // show up as a second entry.
            DelegateNotificationCenter.DefaultCenter.AddObserver(n => deaths.Add(n.sender), "OnEnemyDeath");

            EngineHost.RunFrames(2);
            AnimationEvent(axeMan, "ApplyDamage");
            // Strength 200 kills the bat in one hit; one more frame lets it die, leave
            // BaseUnit.all and throw its loot.
            EngineHost.RunFrame();

            Assert.True(bat.IsDead);
            Assert.DoesNotContain(bat, BaseUnit.all);
            Assert.Equal(new object[] { bat }, deaths);
            // One pile of coins: 100 gold grown 3.3% for each of the bat's 10 levels.
            GameObject thrown = Assert.Single(LootGenerator.all);
            Assert.Equal(133, thrown.GetComponent<CoinsController>().amount);
        }

        [Fact]
        public void BuffAppliesThenExpires()
        {
            BatEnemy bat = null;
            Load(() => bat = Unit<BatEnemy>("Bat", Vector3.zero, Heroes));
            EngineHost.RunFrame();

            Buff.AddBuff(bat, new DefenceBuff(bat, 10, 2));
            // A defence buff of 10 for 2 seconds: a 25-point hit takes 15, leaving 85.
            Assert.Equal(10f, bat.FinalStats.def);
            bat.ApplyDamage(25, Vector3.forward, 0, null);
            Assert.Equal(85f, bat.hp);

            // 2.1 s passes the buff's 2 seconds, so it is removed and defence falls back to 0.
            EngineHost.RunFor(2.1f);
            Assert.Equal(0f, bat.FinalStats.def);
            Assert.DoesNotContain(bat.activeBuffs, b => b is DefenceBuff);
        }

        [Fact]
        public void BossAttacksWithASpecialChosenByRate()
        {
            AxeMan axeMan = null;
            GolemEnemy golem = null;
            Load(() =>
            {
                axeMan = Unit<AxeMan>("AxeMan", new Vector3(0, 0, 1), Enemies);
                axeMan.type = UnitType.Hero;
                axeMan.attackRange = 0;
                golem = Unit<GolemEnemy>("Golem", Vector3.zero, Heroes);
                golem.str = 20;
                // Rate 1 makes this the special picked on the first attack; damageMultiplier 3 and
                // knockback 0 shape its hit.
                golem.specials.Add(Special("Attack2", "rate", 1, "specialNumber", 2, "knockback", 0, "damageMultiplier", 3));
            });

            EngineHost.RunFrames(3);
            Assert.True(golem.InState("special"));
            Assert.True(golem.IsCurrentSpecial("Attack2"));
            Assert.Equal("attack2", golem.animationRunner.currentAnimationName);

            AnimationEvent(golem, "ApplyDamage");
            // Strength 20 times 3 is 60, taking the axe man from 100 to 40.
            Assert.Equal(40f, axeMan.hp);

            AnimationEvent(golem, "AttackFinished");
            EngineHost.RunFrame();
            // After AttackFinished the special is cleared and the golem leaves the special state.
            Assert.False(golem.InState("special"));
            Assert.Null(golem.CurrentSpecial);
        }

        [Fact]
        public void PilonRevivesAfterDeath()
        {
            Pilon pilon = null;
            Load(() => pilon = Unit<Pilon>("Pilon", Vector3.zero, Enemies));
            EngineHost.RunFrame();

            pilon.ApplyDamage(500, Vector3.forward, 0, null);
            EngineHost.RunFrame();
            Assert.True(pilon.IsDead);

            pilon.Revive();
            EngineHost.RunFrame();
            Assert.False(pilon.IsDead);
            Assert.True(pilon.InState("idle"));
            // Revive brings it back idle at 50 hp.
            Assert.Equal(50f, pilon.hp);
        }
    }
}
