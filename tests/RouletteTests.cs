/*
 * Tests the primary skill, which fires the round in the cylinder's next chamber, with one test for
 * each kind of round. The Load helper fills the six chambers, resets the firing order to identity
 * and moves back to the first shot. Each Host.Press then fires one chamber, and the test reads
 * damage, damage-over-time, projectile and health lines from the log.
 */
using System.Linq;
using HouseMod2.SkillStates;
using RoR2;
using UnityEngine;
using Xunit;

namespace HouseMod2.Tests
{
    public class RouletteTests
    {
        static TheGame Load(CharacterBody body, params int[] chambers)
        {
            TheGame game = body.GetComponent<TheGame>();
            game.RouletteAmmo = chambers;
            // With an identity order, the rounds fire in the order they are listed.
            game.RouletteOrder = new[] { 0, 1, 2, 3, 4, 5 };
            game.currentShot = 0;
            return game;
        }

        [Fact]
        public void ThePrimaryFiresTheNextRoundAtTheMonsterInFront()
        {
            CharacterBody body = Host.StartRun(new Vector3(0, 0, 6));
            CharacterBody monster = Host.Monster();
            TheGame game = Load(body, 1, 2, 3, 4, 5, 6);
            Host.Press(body, SkillSlot.Primary);
            Assert.Equal(monster.healthComponent.fullHealth - Roulette.StandardShotDC * body.damage, monster.healthComponent.health, 3);
            // A fired chamber is set to 0, and the rest of the cylinder is left as it was.
            Assert.Equal(new[] { 0, 2, 3, 4, 5, 6 }, game.RouletteAmmo);
            Host.NoExceptions();
        }

        [Fact]
        public void EachRoundDoesWhatItsTextSays()
        {
            // Mithrix is the target here, so the damage lines can be matched by his display name.
            CharacterBody body = Host.StartRun(new Vector3(0, 0, 6), 0, "BrotherHurtMaster");
            Load(body, 2, 3, 4, 5, 8, 9);
            float damage = body.damage;

            Host.Press(body, SkillSlot.Primary);
            // Round 2 is buckshot: BuckShotCount pellets, each for BuckShotDC times the user's
            // damage.
            Assert.Equal(Roulette.BuckShotCount, Host.Lines("[damage] Mithrix took " + (Roulette.BuckShotDC * damage).ToString("F1")).Count());
            Host.log.Clear();

            Host.Press(body, SkillSlot.Primary);
            // Round 3 hits WoundShotCount times. Each hit logs three zero-damage lines, one Burn
            // and one Bleed.
            Assert.Equal(3 * Roulette.WoundShotCount, Host.Lines("[damage] Mithrix took 0.0").Count());
            Assert.Equal(Roulette.WoundShotCount, Host.Lines("[dot] Burn").Count());
            Assert.Equal(Roulette.WoundShotCount, Host.Lines("[dot] Bleed").Count());
            Host.log.Clear();

            Host.Press(body, SkillSlot.Primary);
            // Round 4 is a projectile, so the explosion's damage needs a short step before it
            // lands.
            Engine.Step(0.2f);
            Assert.Contains("[projectile] HouseExplosiveShot for " + (Roulette.ExplosiveShotDC * damage).ToString("F1"), Host.log);
            Assert.Contains(Host.log, l => l.StartsWith("[damage] Mithrix took " + (Roulette.ExplosiveShotDC * damage).ToString("F1")));
            Host.log.Clear();

            // The blank fires nothing; the Queen's and Ace's rounds are 3 and 6 standard shots.
            Host.Press(body, SkillSlot.Primary);
            Assert.Empty(Host.Lines("[damage]"));
            Host.Press(body, SkillSlot.Primary);
            Host.Press(body, SkillSlot.Primary);
            Assert.Equal(new[] { 3 * Roulette.StandardShotDC * damage, 6 * Roulette.StandardShotDC * damage }.Select(d => d.ToString("F1")),
                Host.Lines("[damage] Mithrix").Select(l => l.Split(' ')[3]));
            Host.NoExceptions();
        }

        [Fact]
        public void TheSnakeRoundHurtsTheUserAndASpentCylinderFiresNothing()
        {
            CharacterBody body = Host.StartRun(new Vector3(0, 0, 6));
            TheGame game = Load(body, 6, 0, 0, 0, 0, 0);
            Host.Press(body, SkillSlot.Primary);
            // Round 6 costs the user a quarter of full health.
            Assert.Equal(body.healthComponent.fullHealth * 0.75f, body.healthComponent.health, 3);

            // An empty chamber, then the spent cylinder: nothing is fired at the monster.
            Host.Press(body, SkillSlot.Primary);
            // Setting currentShot past the last chamber marks the cylinder as spent. Bullets()
            // then reports −1, and firing does nothing.
            game.currentShot = 6;
            Host.Press(body, SkillSlot.Primary);
            Assert.Equal(-1, game.Bullets());
            Assert.Empty(Host.Lines("[damage] Lemurian"));
            Assert.Empty(Host.Lines("[projectile]"));
            Assert.Equal(Host.Monster().healthComponent.fullHealth, Host.Monster().healthComponent.health);
        }
    }
}
