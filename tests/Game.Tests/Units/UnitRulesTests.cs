/*
 * Checks the unit rules one at a time on a shared pair built in the constructor: an axe man set as
 * a hero with strength 40 and a bat 5 units away, both with zero attack range. Each test calls the
 * damage, buff, level and loot methods directly and checks hp, stats or thrown objects, with
 * numbers worked from both units' 100 hp.
 */
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;
using static Game.Tests.Units.UnitWorld;

namespace Game.Tests.Units
{
    /// <summary>
    /// The rules the fight rests on: stats and levels, damage with defence and buffs, knockback, and
    /// the loot tables.
    /// </summary>
    public class UnitRulesTests : GameTest
    {
        private AxeMan hero;
        private BatEnemy bat;

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own fresh pair.
        /// </summary>
        public UnitRulesTests()
        {
            Load(() =>
            {
                hero = Unit<AxeMan>("AxeMan", Vector3.zero, Enemies);
                hero.type = UnitType.Hero;
                hero.attackRange = 0;
                hero.visibleRange = 0;
                hero.str = 40;
                bat = Unit<BatEnemy>("Bat", new Vector3(0, 0, 5), Heroes);
                bat.attackRange = 0;
                bat.knockBackPower = 0;
            });
            // Enemies see the whole level once awake; this one stays put.
            bat.visibleRange = 0;
            EngineHost.RunFrame();
        }

        [Fact]
        public void LevelsGrowTheStats()
        {
            hero.levelIncrease = new BaseUnit.LevelIncrease { hp = 10, str = 2, def = 0.5f };
            // 150 experience is level 2, 400 level 3.
            Assert.False(hero.AddExp(100));
            // The first 100 stays short of level 2; 300 more reaches 400 and climbs two levels.
            Assert.True(hero.AddExp(300));
            Assert.Equal(3, hero.level);
            // Two levels add 2×10 hp, 2×2 strength and 2×0.5 defence: 120, 44 and 1.
            Assert.Equal(120f, hero.maxHealth);
            Assert.Equal(44f, hero.str);
            Assert.Equal(1f, hero.BaseStats.def);
        }

        [Fact]
        public void DefenceTakesItsValueOffAHitButLeavesAtLeastOnePoint()
        {
            bat.def = 15;
            hero.ApplyDamageOnUnit(bat, 0, 1);
            // Strength 40 less defence 15 takes 25.
            Assert.Equal(75f, bat.hp);

            hero.ApplyDamageOnUnit(bat, 10, 0, 1);
            // A 10-point hit is below defence 15, yet still takes 1.
            Assert.Equal(74f, bat.hp);
        }

        [Fact]
        public void GodModeTakesNoDamage()
        {
            Buff.AddBuff(bat, new GodModeBuff(bat, 10));
            // ApplyDamage returns false when god mode blocks the hit.
            Assert.False(bat.ApplyDamage(50, Vector3.forward, 0, hero));
            Assert.Equal(100f, bat.hp);
        }

        [Fact]
        public void AttackBuffAddsItsShareAgainstEnemiesOnly()
        {
            Buff.AddBuff(hero, new AttackBuff(hero, 0.5f, 10, null));
            hero.ApplyDamageOnUnit(bat, 0, 1);
            // Half again of strength 40 is 60, leaving 40.
            Assert.Equal(40f, bat.hp);

            Buff.AddBuff(bat, new AttackBuff(bat, 0.5f, 10, null));
            bat.ApplyDamageOnUnit(hero, 20, 0, 1);
            // The bat's buff does not lift its 20-point hit on the hero.
            Assert.Equal(80f, hero.hp);
        }

        [Fact]
        public void AntiBossBuffTakesItsShareOffHitsOfItsMobType()
        {
            bat.mobType = MobType.Bat;
            Buff.AddBuff(hero, new AntiBossBuff(hero, MobType.Bat, 0, 0.25f, 10, null, null));
            bat.ApplyDamageOnUnit(hero, 40, 0, 1);
            // A quarter off 40 is 30, leaving 70.
            Assert.Equal(70f, hero.hp);
        }

        [Fact]
        public void MobsAndTrapsHitByTheirLevelAgainstTheUnits()
        {
            bat.SetLevel(5);
            hero.SetLevel(3);
            // Two levels above: a fifth more.
            bat.ApplyDamageOnUnit(hero, 50, 0, 1);
            // 50 raised a fifth is 60, leaving 40.
            Assert.Equal(40f, hero.hp);

            // A trap four levels below hits with three fifths, and never with less than a tenth.
            Trap.ApplyDamageOnUnit(bat, 100, 0, Vector3.forward, MobBuff.TrapDamageMultiplier(1, bat));
            // Trap level 1 against bat level 5: 100 × 0.6 = 60, leaving 40.
            Assert.Equal(40f, bat.hp, 3);
            hero.SetLevel(20);
            // Nineteen levels below would go under a tenth, so the multiplier stops at 0.1.
            Assert.Equal(0.1f, MobBuff.TrapDamageMultiplier(1, hero));
        }

        [Fact]
        public void OnlyAKnockPowerAboveConKnocksBack()
        {
            bat.con = 2;
            hero.ApplyDamageOnUnit(bat, 1, 0, 2);
            EngineHost.RunFrame();
            // The first hit carries no knock power and leaves the bat out of gotHit.
            Assert.False(bat.InState("gotHit"));

            hero.ApplyDamageOnUnit(bat, 1, 3, 1);
            EngineHost.RunFrame();
            Assert.True(bat.InState("gotHit"));
            Vector3 before = bat.transform.position;
            // 1.1 s lets the knockback move finish and the bat return to idle.
            EngineHost.RunFor(1.1f);
            // Knocked one unit (3 less con 2) straight away from the hero, then back to idle.
            Assert.Equal(1f, Vector3.Distance(before, bat.transform.position), 2);
            Assert.True(bat.InState("idle"));
        }

        [Fact]
        public void MobLootPicksOneDropByCumulativeChance()
        {
            new GameObject("OnlyLight").transform.parent = hero.transform;
            hero.gameObject.AddComponent<Hero>();
            MobLootGenerator loot = bat.gameObject.AddComponent<MobLootGenerator>();

            loot.lootProbability = new float[] { 0, 0, 0, 0, 0, 0, 0 };
            loot.GenerateLoot();
            // All-zero chances throw nothing.
            Assert.Empty(Object.FindObjectsOfType(typeof(CrystalController)));

            loot.lootProbability = new float[] { 0, 0, 1, 0, 0, 0, 0 };
            // All weight on the third entry throws one mana crystal.
            loot.GenerateLoot();
            CrystalController thrown = (CrystalController)Assert.Single(Object.FindObjectsOfType(typeof(CrystalController)));
            Assert.Equal(Lootable.Mana, thrown.type);
            EngineHost.RunFor(1.1f);
            float distance = Vector3.Distance(thrown.transform.position, bat.transform.position);
            // After 1.1 s the crystal has landed between 0.5 and 1.5 units from the bat.
            Assert.InRange(distance, 0.5f, 1.5f);
        }
    }
}
