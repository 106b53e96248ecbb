/*
 * Tests, one card at a time, what the House body's TheGame component does when a card is played
 * from a hand slot, and checks health, gold, the deck counters, the roulette cylinder, buffs,
 * spawns and the log lines. Most tests call Script first, so that every random roll the card makes
 * is fixed, and then call Host.Play with a card id. Cards after the first are played by setting
 * the secondary's stock back to 1, because each play uses that charge up. The numbered comments
 * beside the card ids give each card's name.
 */
using System.Linq;
using HouseMod2.SkillStates;
using HouseMod2.SkillStates.House;
using RoR2;
using UnityEngine;
using Xunit;

namespace HouseMod2.Tests
{
    public class CardTests
    {
        /// <summary>
        /// Swaps the component's random source for a ScriptedRandom whose answers are keyed by the
        /// (min, max) range of the call. A test can therefore pin one roll, such as (1, 6) for the
        /// Tower, without touching the others. It returns the component, so later tests can set
        /// slots or read the cylinder.
        /// </summary>
        static TheGame Script(CharacterBody body, params (int min, int max, int answer)[] answers)
        {
            TheGame game = body.GetComponent<TheGame>();
            var random = new ScriptedRandom();
            foreach (var a in answers) random.answers[(a.min, a.max)] = a.answer;
            game.random = random;
            return game;
        }

        [Fact]
        public void PlayingTheCardInASlotAppliesItAndDealsANewHand()
        {
            CharacterBody body = Host.StartRun();
            // The hit leaves 30 health, so the 55 that Hearts heals is seen in full in the next
            // assertion and is not capped.
            body.healthComponent.TakeDamage(new DamageInfo { damage = 80f });
            Host.Play(body, 3); //Hearts
            Assert.Equal(30f + 55f, body.healthComponent.health, 3);
            TheGameRunComponent run = TheGameRunComponent.Instance;
            // Three cards are dealt at the start and three more after the play, so Drawn counts 6.
            Assert.Equal(6, body.GetComponent<TheGame>().Drawn);
            Assert.Equal("45", run.DrawPile.text);
            Assert.Equal("3", run.DiscardPile.text);
            // Playing the card spends the secondary's only charge.
            Assert.Equal(0, body.skillLocator.secondary.stock);
            Assert.True(body.GetComponent<EntityStateMachine>().IsInMainState());
            Host.NoExceptions();
        }

        [Fact]
        public void GoldCardsChangeGoldAsTheirCodeComputes()
        {
            CharacterBody body = Host.StartRun();
            TheGame game = Script(body, (0, 2, 1));
            body.master.money = 100;
            game.Slot2 = 2; //Diamonds, from the utility slot
            // Diamonds adds 15 gold: 100 becomes 115.
            Host.Press(body, SkillSlot.Utility);
            Assert.Equal(115u, body.master.money);
            // Coins halves the gold, rounding up: 115 becomes 58.
            Host.Play(body, 10); //Coins
            Assert.Equal(58u, body.master.money);
            body.skillLocator.secondary.stock = 1;
            // The (0, 2) roll answering 1 is heads, which doubles the gold (58 to 116). In the
            // replay below it answers 0, tails, which takes all of it.
            Host.Play(body, 20); //Fortune, heads
            Assert.Equal(116u, body.master.money);
            game = Script(body, (0, 2, 0));
            body.skillLocator.secondary.stock = 1;
            Host.Play(body, 20); //Fortune, tails
            Assert.Equal(0u, body.master.money);
        }

        [Fact]
        public void AllInPaysAnItemByItsRollAgainstTheGoldStaked()
        {
            CharacterBody body = Host.StartRun();
            // The roll is in [1, 101). A lower roll pays a rarer item: 10 pays Tier3, 30 pays
            // Tier2 and 60 pays Tier1, while 90 pays nothing. The staked gold is lost in every
            // case.
            foreach (var (roll, tier) in new[] { (10, "(Tier3)"), (30, "(Tier2)"), (60, "(Tier1)"), (90, "") })
            {
                Script(body, (1, 101, roll));
                body.master.money = (uint)Run.instance.GetDifficultyScaledCost(500);
                body.skillLocator.secondary.stock = 1;
                // The log is cleared so that each pass counts only its own droplet.
                Host.log.Clear();
                Host.Play(body, 19);
                Assert.Equal(0u, body.master.money);
                Assert.Equal(tier == "" ? 0 : 1, Host.Lines("[droplet]").Count(l => l.Contains(tier)));
            }
        }

        [Fact]
        public void CylinderCardsLoadTheRoundsTheirCodeWrites()
        {
            CharacterBody body = Host.StartRun();
            TheGame game = Script(body, (2, 5, 3));
            TheGameRunComponent run = TheGameRunComponent.Instance;
            void Play(int card)
            {
                body.skillLocator.secondary.stock = 1;
                Host.Play(body, card);
            }
            Play(1); //Clubs
            // The cylinder fires in RouletteOrder, so the test reads the chambers through that
            // order. Clubs loads 4, the explosive round, into the next two shots.
            Assert.Equal(new[] { 4, 4 }, game.RouletteOrder.Take(2).Select(i => game.RouletteAmmo[i]));
            Play(4); //Spades
            // Spades writes 3, the wound round, into the first three chambers. Snake Eyes below
            // writes the self-hurting 6 into the first two.
            Assert.Equal(new[] { 3, 3, 3 }, game.RouletteAmmo.Take(3));
            Play(7); //Snake Eyes
            Assert.Equal(new[] { 6, 6 }, game.RouletteAmmo.Take(2));
            Play(15); //King
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 1 }, game.RouletteAmmo);
            Play(14); //Queen
            // Queen empties four chambers and writes 8 into the last two. The HUD then shows the
            // triple bullet sprite for chamber 4.
            Assert.Equal(new[] { 0, 0, 0, 0, 8, 8 }, game.RouletteAmmo);
            Assert.Equal("BulletTripple", run.GFXBullet[4].sprite.name);
            Play(16); //Ace
            // Ace resets the firing order to identity and leaves only the last chamber loaded,
            // with 9.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, game.RouletteOrder);
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 9 }, game.RouletteAmmo);
            Assert.Equal("BulletAce", run.GFXBullet2[5].sprite.name);
        }

        [Fact]
        public void BustAndTheLuckySevenJackpot()
        {
            CharacterBody body = Host.StartRun();
            // Two rolls are pinned: (1, 6) answers 5 and (2, 5) answers 2.
            Script(body, (1, 6, 5), (2, 5, 2));
            Host.Play(body, 8); //Bust
            // Bust leaves the user at 10 % of full health.
            Assert.Equal(body.healthComponent.fullHealth * 0.1f, body.healthComponent.health, 3);

            body.skillLocator.secondary.stock = 1;
            Host.Play(body, 5); //Jackpot: Lucky
            TheGame game = body.GetComponent<TheGame>();
            Assert.True(body.HasBuff(Modules.Buffs.Lucky7buff));
            Assert.Equal(body.baseMoveSpeed + 5f, body.moveSpeed);
            Assert.Equal(body.baseAttackSpeed + 0.5f, body.attackSpeed);
            Assert.Equal(5f, body.master.luck);
            // Stats recalculated again while the buff lasts keep the same bonus.
            body.RecalculateStats();
            body.RecalculateStats();
            Assert.Equal(5f, body.master.luck);
            // Besides the buff, Jackpot pays 50 gold scaled by difficulty and lifts health from 10
            // % to 60 % of full. It also reloads the cylinder: the next two shots are explosive,
            // and every chamber holds 2 to 4.
            Assert.Equal((uint)Run.instance.GetDifficultyScaledCost(50), body.master.money);
            Assert.Equal(body.healthComponent.fullHealth * 0.6f, body.healthComponent.health, 3);
            Assert.Equal(new[] { 4, 4 }, game.RouletteOrder.Take(2).Select(i => game.RouletteAmmo[i]));
            Assert.All(game.RouletteAmmo, r => Assert.InRange(r, 2, 4));

            // Without the buff the master's inventory handling gives the luck back.
            Engine.Step(5f);
            Assert.False(body.HasBuff(Modules.Buffs.Lucky7buff));
            Assert.Equal(body.baseMoveSpeed, body.moveSpeed);
            Assert.Equal(0f, body.master.luck);
        }

        [Fact]
        public void PickUp52QueuesACardMissileForEachCardLeft()
        {
            CharacterBody body = Host.StartRun(new Vector3(0, 0, 6));
            CharacterBody lemurian = Host.Monster();
            Host.Play(body, 6);
            TheGame game = body.GetComponent<TheGame>();
            // The card reshuffles, so Drawn restarts at the three cards of the new hand.
            Assert.Equal(3, game.Drawn);
            // The state lasts 1 s after the card at 0.35 s: eight missiles at one per 0.125 s.
            Assert.InRange(Host.Lines("[projectile] HouseCardMissile").Count(), 5, 7);
            // After the full volley there are 48 missiles, each for the user's damage times
            // CardDamage, and the CardMissile counter has run down to 0.
            Engine.Step(6f);
            Assert.Equal(48, Host.Lines("[projectile] HouseCardMissile for " + (body.damage * TheGame.CardDamage).ToString("F1")).Count());
            Assert.Equal(0, game.CardMissile);
            // The cards thrown into the air seek the Lemurian in front and kill it.
            Assert.False(lemurian.healthComponent.alive);
        }

        [Fact]
        public void SwordsActivatesACombatShrine()
        {
            CharacterBody body = Host.StartRun();
            Host.Play(body, 9);
            // The card makes the director run a combat shrine with four Lemurians, which are the
            // only monsters afterwards.
            Assert.Contains("[director] combat shrine: 4 x LemurianMaster", Host.log);
            Assert.Equal(4, TeamComponent.GetTeamMembers(TeamIndex.Monster).Count);
            Assert.Contains(Host.log, l => l.StartsWith("[effect] ShrineUseEffect"));

            // A stage with no combat director: the card says so and spawns nothing.
            Object.Destroy(CombatDirector.instancesList.Single());
            // Object.Destroy takes effect only at the end of the frame, so a step is needed before
            // the card can see that the stage has no director.
            Engine.StepOnce();
            body.skillLocator.secondary.stock = 1;
            Host.Play(body, 9);
            Assert.Contains("[chat] bruh", Host.log);
            Assert.Equal(4, TeamComponent.GetTeamMembers(TeamIndex.Monster).Count);
            Host.NoExceptions();
        }

        [Fact]
        public void TheTowerSpawnsBossesOrEmpowersEnemies()
        {
            CharacterBody body = Host.StartRun(new Vector3(0, 0, 6));
            CharacterBody lemurian = Host.Monster();
            // A roll of 4 empowers the monsters already there: 400 BoostDamage, the red elite
            // affix and half their max health.
            Script(body, (1, 6, 4));
            Host.Play(body, 11);
            Assert.Equal(400, lemurian.inventory.GetItemCount(RoR2Content.Items.BoostDamage));
            Assert.Equal(RoR2Content.Equipment.AffixRed.equipmentIndex, lemurian.inventory.currentEquipmentIndex);
            Assert.Equal(lemurian.baseMaxHealth / 2f, lemurian.maxHealth);

            // A roll of 2 spawns the worm and a roll of 3 spawns Mithrix. The newest monster is
            // the boss, and it carries InvadingDoppelganger.
            foreach (var (roll, boss) in new[] { (2, "Overloading Worm"), (3, "Mithrix") })
            {
                Script(body, (1, 6, roll));
                body.skillLocator.secondary.stock = 1;
                Host.Play(body, 11);
                CharacterBody spawned = TeamComponent.GetTeamMembers(TeamIndex.Monster).Select(t => t.body).Last();
                Assert.Equal(boss, spawned.GetDisplayName());
                Assert.Equal(1, spawned.inventory.GetItemCount(RoR2Content.Items.InvadingDoppelganger));
            }
        }

        [Fact]
        public void TheTowersDetonationCountsDownStormsAndKills()
        {
            CharacterBody body = Host.StartRun(new Vector3(0, 0, 6));
            // A roll of 1 starts a stage detonation instead. Its log line names 4 minutes, and the
            // HUD timer shows 3:59 after the first tick.
            Script(body, (1, 6, 1));
            Host.Play(body, 11);
            StageDetonate detonate = Object.FindObjectsOfType<StageDetonate>().Single();
            Assert.Contains(Host.log, l => l.Contains("Detonation") && l.Contains("4 "));
            Transform timer = Game.hud.mainContainer.transform.Find("TowerDetonateTimer(Clone)");
            Assert.Equal("3:59", timer.GetComponent<ChildLocator>().FindChild("Timer").GetComponent<UnityEngine.UI.Text>().text);

            // Only one detonation at a time: a second one, made as the card makes it, removes itself.
            new GameObject().AddComponent<StageDetonate>().activator = body;
            Engine.StepOnce();
            Assert.Single(Object.FindObjectsOfType<StageDetonate>());

            // Setting the minutes to 0 sets the detonation off within the 65 s step. Two meteor
            // lines are logged, and no monster or player is left alive.
            detonate.detonateminutes = 0;
            Engine.Step(65f);
            Assert.Equal(2, Host.Lines("[meteor]").Count());
            Assert.Empty(TeamComponent.GetTeamMembers(TeamIndex.Monster));
            Assert.Empty(TeamComponent.GetTeamMembers(TeamIndex.Player));
        }

        [Fact]
        public void JokerAndThreeOfAKindPlayTheirNestedCards()
        {
            CharacterBody body = Host.StartRun();
            // The (1, 7) roll of 4 picks the card for Joker, which then plays it.
            TheGame game = Script(body, (1, 7, 4));
            body.master.money = 100;
            Host.Play(body, 12); //Joker: 6 + 4 is Coins
            Assert.Equal(50u, body.master.money);
            // Joker plays its nested card without using up a draw of its own. Only the new hand is
            // dealt, so Drawn is 6.
            Assert.Equal(6, game.Drawn);

            // Three of a Kind plays the next three cards of the deck, from index Drawn. Diamonds
            // adds 15 (50 becomes 65), the second Three of a Kind is skipped, and Jack heals.
            // Drawn then rises by those 3 and the new hand's 3, to 12.
            game.Deck[game.Drawn] = 2; //Diamonds
            game.Deck[game.Drawn + 1] = 21; //another Three of a Kind, skipped
            game.Deck[game.Drawn + 2] = 13; //Jack
            body.skillLocator.secondary.stock = 1;
            Host.Play(body, 21);
            Assert.Equal(65u, body.master.money);
            Assert.Equal(12, game.Drawn);
            Host.NoExceptions();
        }

        [Fact]
        public void RussianRouletteKillsTheUserOnOneAndEveryEnemyOnSix()
        {
            CharacterBody body = Host.StartRun(new Vector3(0, 0, 6));
            // A roll of 6 kills every enemy between 2.7 s and 2.9 s and drops a Tier3 item. The
            // user stays out of the main state for about another 0.5 s.
            TheGame game = Script(body, (1, 7, 6));
            game.Slot1 = 18;
            Assert.True(Game.Press(body, SkillSlot.Secondary));
            Engine.Step(2.7f);
            Assert.Single(TeamComponent.GetTeamMembers(TeamIndex.Monster));
            Engine.Step(0.2f);
            Assert.Empty(TeamComponent.GetTeamMembers(TeamIndex.Monster));
            Assert.Contains(Host.log, l => l.StartsWith("[droplet]") && l.Contains("(Tier3)"));
            Assert.False(body.GetComponent<EntityStateMachine>().IsInMainState());
            Engine.Step(0.5f);
            Assert.True(body.GetComponent<EntityStateMachine>().IsInMainState());

            // A roll of 1 kills the user between 1.4 s and 1.6 s. Assert.False(body) relies on
            // Unity's bool conversion being false for a destroyed object.
            Script(body, (1, 7, 1)).Slot1 = 18;
            body.skillLocator.secondary.stock = 1;
            Assert.True(Game.Press(body, SkillSlot.Secondary));
            Engine.Step(1.4f);
            Assert.True(body.healthComponent.alive);
            Engine.Step(0.2f);
            Assert.False(body);
        }

        [Fact]
        public void OtherCardsJackOrderAndAnUnknownCard()
        {
            CharacterBody body = Host.StartRun();
            TheGame game = body.GetComponent<TheGame>();
            Host.Play(body, 13); //Jack
            Assert.Equal(110f, body.healthComponent.health);

            body.inventory.GiveItem(RoR2Content.Items.Syringe, 2);
            body.inventory.GiveItem(RoR2Content.Items.Hoof, 3);
            body.skillLocator.secondary.stock = 1;
            Host.Play(body, 17); //Order
            int[] counts = { body.inventory.GetItemCount(RoR2Content.Items.Syringe), body.inventory.GetItemCount(RoR2Content.Items.Hoof) };
            // Order moves every stack into one of the two items, 2 + 3 = 5, and the other drops to
            // 0. Sorting the counts lets the test pass whichever item is kept.
            Assert.Equal(new[] { 0, 5 }, counts.OrderBy(n => n));
            Assert.Contains("[chat] House restacked their inventory.", Host.log);

            int drawn = game.Drawn;
            body.skillLocator.secondary.stock = 1;
            // Card 0 is no real card: the game reports an error and deals a fresh hand of 3.
            Host.Play(body, 0);
            Assert.Contains("[chat] Card Error, drawing new hand", Host.log);
            Assert.Equal(drawn + 3, game.Drawn);
        }

        [Fact]
        public void ACardPlayedInTheAirHopsTheUser()
        {
            CharacterBody body = Host.StartRun();
            body.transform.position = new Vector3(0, 20, 0);
            body.GetComponent<TheGame>().Slot1 = 13; //Jack
            Assert.True(Game.Press(body, SkillSlot.Secondary));
            Engine.Step(0.3f);
            // At 20 m up the user is falling at first. Playing the card then gives an upward hop,
            // so the vertical velocity turns positive.
            Assert.True(body.characterMotor.velocity.y < 0f);
            Engine.Step(0.12f);
            Assert.True(body.characterMotor.velocity.y > 0f);
        }
    }
}
