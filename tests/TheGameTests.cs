/*
 * Drives the card-and-cylinder mechanic of TheGame through a live run. Each test starts a run,
 * takes the TheGame component from the body, and checks one behavior: the opening deal and HUD,
 * deck exhaustion and reshuffle, the cylinder's firing order, and reseeding by network message.
 * HUD state is read through TheGameRunComponent.Instance, which exists only after the run has
 * started.
 */
using System.Linq;
using HouseMod2.SkillStates;
using HouseMod2.SkillStates.House;
using HouseMod2.SkillStates.House.Networking;
using R2API.Networking;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace HouseMod2.Tests
{
    public class TheGameTests
    {
        [Fact]
        public void TheGameDealsAHandAndLoadsTheCylinderOnTheHud()
        {
            CharacterBody body = Host.StartRun();
            TheGame game = body.GetComponent<TheGame>();
            TheGameRunComponent run = TheGameRunComponent.Instance;
            Assert.All(new[] { game.Slot1, game.Slot2, game.Slot3 }, card => Assert.InRange(card, 1, 21));
            // 48 is the 51-card deck minus the three cards just dealt.
            Assert.Equal("48", run.DrawPile.text);
            Assert.Equal("0", run.DiscardPile.text);
            Assert.Equal(4, game.RouletteAmmo.Take(4).Count(r => r == 1));
            // Sorting RouletteOrder must give 0 to 5, so it is a permutation of the six chambers.
            Assert.Equal(Enumerable.Range(0, 6), game.RouletteOrder.OrderBy(i => i));
            string[] rounds = { "BulletEmpty", "BulletStandard", "BulletBuck", "BulletWound", "BulletExplosive", "BulletBlank", "BulletSnake" };
            for (int i = 0; i < 6; i++)
            {
                // Each chamber's ammo value indexes rounds to name its sprite, and the second row
                // must hold the very same sprite object.
                Assert.Equal(rounds[game.RouletteAmmo[i]], run.GFXBullet[i].sprite.name);
                Assert.Same(run.GFXBullet[i].sprite, run.GFXBullet2[i].sprite);
            }

            // OnDestroy gives the screen back to the vanilla HUD.
            Object.Destroy(body.gameObject);
            // One engine step lets the destroy run before the scales are read.
            Engine.StepOnce();
            Assert.Equal(new Vector3(1, 1, 0), run.defualtUI.localScale);
            Assert.Equal(Vector3.zero, run.HUDrectTransform.localScale);
            Host.NoExceptions();
        }

        [Fact]
        public void TheDeckStaysAPermutationAndReshufflesAfterSeventeenHands()
        {
            TheGame game = Host.StartRun().GetComponent<TheGame>();
            int[] sorted = game.Deck.OrderBy(c => c).ToArray();
            Assert.Equal(51, sorted.Length);
            Assert.Equal(3, game.Drawn);
            // Hands 2 to 17 raise Drawn from 3 to 51, so 17 hands of three use up the deck.
            for (int hand = 2; hand <= 17; hand++) game.Draw(false);
            Assert.Equal(51, game.Drawn);
            int[] dealt = game.Deck.ToArray();
            // The eighteenth draw finds no cards left, reshuffles, and deals three from the top.
            game.Draw(false);
            Assert.Equal(3, game.Drawn);
            // Comparing sorted copies shows the reshuffle lost or duplicated no card.
            Assert.Equal(sorted, game.Deck.OrderBy(c => c));
            Assert.Equal(new[] { game.Slot1, game.Slot2, game.Slot3 }, game.Deck.Take(3));
        }

        [Fact]
        public void BulletsWalksTheFiringOrderThenReturnsMinusOne()
        {
            TheGame game = Host.StartRun().GetComponent<TheGame>();
            game.RouletteOrder = new[] { 5, 4, 3, 2, 1, 0 };
            game.RouletteAmmo = new[] { 1, 2, 3, 4, 5, 6 };
            // The first shot reads chamber 5, which holds 6, and the last reads chamber 0, which
            // holds 1. The seventh call finds nothing left and yields -1.
            Assert.Equal(new[] { 6, 5, 4, 3, 2, 1, -1 }, Enumerable.Range(0, 7).Select(_ => game.Bullets()));
            Assert.All(game.RouletteAmmo, r => Assert.Equal(0, r));
            // A draw that finds every chamber empty reloads.
            game.Draw(false);
            Assert.Equal(0, game.currentShot);
            Assert.Contains(1, game.RouletteAmmo);
        }

        [Fact]
        public void TheSeedMessageReseedsOnlyTheMatchingMaster()
        {
            CharacterBody body = Host.StartRun();
            TheGame game = body.GetComponent<TheGame>();
            RNGesus before = game.random;
            Assert.NotNull(before);
            // No master has this ID, so the random instance must stay the same.
            new TheHouseNetwork { networkMasterID = new NetworkInstanceId(999999), networkRandom = 42 }.Send(NetworkDestination.Clients);
            Assert.Same(before, game.random);

            new TheHouseNetwork { networkMasterID = body.master.netId, networkRandom = 42 }.Send(NetworkDestination.Clients);
            var expected = new RNGesus(42);
            // A matching ID installs a generator seeded with 42, so it yields what a fresh
            // RNGesus(42) yields.
            Assert.Equal(Enumerable.Range(0, 5).Select(_ => expected.Next()), Enumerable.Range(0, 5).Select(_ => game.random.Next()));
        }
    }
}
