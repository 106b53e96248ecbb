using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using HouseMod2;
using HouseMod2.SkillStates;
using HouseMod2.SkillStates.House;
using RoR2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HouseMod2.Tests
{
    /// <summary>
    /// The game as the tests drive it: booted and the mod loaded once per test run, as the game
    /// loads its plugins once, then a new run for each test.
    /// </summary>
    internal static class Host
    {
        internal static readonly List<string> log = new List<string>();
        internal static readonly string configPath = Path.Combine(Path.GetTempPath(), "housemod-tests-" + Guid.NewGuid().ToString("N"));
        static bool loaded;

        internal static void Load()
        {
            if (loaded) return;
            loaded = true;
            Paths.ConfigPath = configPath;
            Application.logMessageReceived += (text, stack, type) => log.Add(type == LogType.Exception ? "EXCEPTION " + text + stack : text);
            Game.Boot();
            // A soft dependency of the mod, loaded before it.
            Chainloader.Load(typeof(FakeScepter).Assembly);
            Chainloader.Load(typeof(House2Plugin).Assembly);
            Game.LoadContent();
        }

        /// <summary>A new run: a monster where asked, the HUD, the House spawned and 1.5 s stepped.</summary>
        internal static CharacterBody StartRun(Vector3? monsterAt = null, int secondaryVariant = 0, string monster = "LemurianMaster")
        {
            Load();
            CharacterMaster master = Game.StartRun(Modules.Survivors.House.characterPrefab);
            GenericSkill secondary = Modules.Survivors.House.characterPrefab.GetComponent<SkillLocator>().secondary;
            master.loadout.SetSkillVariant(secondary.skillFamily, secondaryVariant);
            if (monsterAt.HasValue) Game.SpawnMonster(monster, monsterAt.Value);
            Game.WakeHud();
            CharacterBody body = Game.SpawnPlayer();
            // No random crits, so damage figures are exact.
            body.baseCrit = 0f;
            Engine.Step(1.5f);
            log.Clear();
            return body;
        }

        internal static CharacterBody Monster() => TeamComponent.GetTeamMembers(TeamIndex.Monster).Select(t => t.body).First();

        /// <summary>Presses the skill and steps until the body's state machines are back in their main states.</summary>
        internal static void Press(CharacterBody body, SkillSlot slot)
        {
            Assert.True(Game.Press(body, slot));
            Engine.StepOnce();
            for (int i = 0; i < 500 && body && !body.GetComponents<EntityStateMachine>().All(m => m.IsInMainState()); i++) Engine.StepOnce();
        }

        /// <summary>Plays the card as the first card in hand, through the secondary skill.</summary>
        internal static void Play(CharacterBody body, int card)
        {
            body.GetComponent<TheGame>().Slot1 = card;
            Press(body, SkillSlot.Secondary);
        }

        internal static IEnumerable<string> Lines(string prefix) => log.Where(l => l.StartsWith(prefix));
        internal static void NoExceptions() => Assert.DoesNotContain(log, l => l.StartsWith("EXCEPTION"));
    }

    [BepInPlugin("com.DestroyedClone.AncientScepter", "AncientScepter", "1.0.0")]
    public class FakeScepter : BaseUnityPlugin { }

    /// <summary>
    /// The House's random source with scripted answers: Next(min, max) gives the answer set for that
    /// range, and min otherwise.
    /// </summary>
    internal class ScriptedRandom : RNGesus
    {
        internal readonly Dictionary<(int, int), int> answers = new Dictionary<(int, int), int>();
        public override int Next(int minValue, int maxValue) => answers.TryGetValue((minValue, maxValue), out int v) ? v : minValue;
    }
}
