/*
 * Checks what loading the plugin registers: the body, the survivor, skills, the buff, projectiles,
 * the entity states and language tokens, as well as which optional mods it detects. The tests also
 * cover the config choosing the simplified HUD and the lobby display's sound and idle pick.
 * Host.Load sets up the catalogs, and Host.StartRun also starts a run with the House body.
 */
using System.IO;
using System.Linq;
using BepInEx.Bootstrap;
using HouseMod2.SkillStates;
using HouseMod2.SkillStates.House;
using RoR2;
using RoR2.ContentManagement;
using RoR2.Skills;
using UnityEngine;
using Xunit;

namespace HouseMod2.Tests
{
    public class LoadTests
    {
        [Fact]
        public void LoadingTheModFillsTheCatalogs()
        {
            Host.Load();
            Assert.True(Chainloader.PluginInfos.ContainsKey(House2Plugin.MODUID));
            GameObject body = BodyCatalog.FindBodyPrefab("HouseBody");
            Assert.NotNull(body);
            Assert.NotNull(body.GetComponent<TheGame>());
            Assert.Same(body, SurvivorCatalog.allSurvivorDefs.Single().bodyPrefab);
            // There are exactly three skill definitions, listed by name in sorted order, in four
            // skill families.
            Assert.Equal(new[] { "HouseDeckSlot", "HouseRoulette", "HouseStinger" }, SkillCatalog.allSkillDefs.Select(s => s.skillName).OrderBy(n => n));
            Assert.Equal(4, SkillCatalog.allSkillFamilies.Count());
            Assert.NotEqual(BuffIndex.None, BuffCatalog.FindBuffIndex("HouseLucky7"));
            Assert.True(ProjectileCatalog.FindProjectileIndex("HouseCardMissile") >= 0);
            Assert.True(ProjectileCatalog.FindProjectileIndex("HouseExplosiveShot") >= 0);
            Assert.Contains(typeof(Roulette), ContentManager.allLoadedContentPacks.Single().entityStateTypes);
            Assert.Equal("House", Language.GetString("VALRODOR_HOUSE_BODY_NAME"));
            // Only the scepter is loaded beside the mod.
            Assert.True(House2Plugin.scepterInstalled);
            Assert.False(House2Plugin.starstormInstalled);
            Assert.False(House2Plugin.scrollableLobbyInstalled);
        }

        [Fact]
        public void EveryTokenTheCodeAndSkillsNameIsRegistered()
        {
            Host.Load();
            SkillLocator skills = BodyCatalog.FindBodyPrefab("HouseBody").GetComponent<SkillLocator>();
            SurvivorDef survivor = SurvivorCatalog.allSurvivorDefs.Single();
            var tokens = TheGame.cardNameTokens.Concat(TheGame.cardDescriptionTokens)
                .Concat(SkillCatalog.allSkillDefs.SelectMany(s => s.keywordTokens.Append(s.skillNameToken).Append(s.skillDescriptionToken)))
                .Concat(new[] { skills.passiveSkill.skillNameToken, skills.passiveSkill.skillDescriptionToken, skills.passiveSkill.keywordToken,
                    survivor.displayNameToken, survivor.descriptionToken, survivor.outroFlavorToken, survivor.mainEndingEscapeFailureFlavorToken });
            // Language.GetString gives the token back when no string is registered for it, so a
            // result different from the token proves that the token is defined.
            Assert.All(tokens, token => Assert.NotEqual(token, Language.GetString(token)));
        }

        [Fact]
        public void TheConfigFileChoosesTheSimpleHud()
        {
            Host.Load();
            string file = Path.Combine(Host.configPath, House2Plugin.MODUID + ".cfg");
            string original = File.ReadAllText(file);
            try
            {
                // The config file is edited on disk and reloaded so that the next run reads the
                // simplified HUD at half size. The finally block writes back the original text, so
                // later tests keep the defaults.
                File.WriteAllText(file, original.Replace("hudSimplified = false", "hudSimplified = true").Replace("hudSize = 1", "hudSize = 0.5"));
                House2Plugin.instance.Config.Reload();
                Host.StartRun();
                TheGameRunComponent run = TheGameRunComponent.Instance;
                Assert.Equal("TheGameHUDSimple(Clone)", run.TheGameHud.name);
                Assert.StartsWith("iconCard", run.GFXslot1.sprite.name);
                // 1.7 × 0.5 = 0.85, the same scale rule as the full HUD.
                Assert.Equal(new Vector3(0.85f, 0.85f, 0f), run.HUDrectTransform.localScale);
            }
            finally
            {
                File.WriteAllText(file, original);
                House2Plugin.instance.Config.Reload();
            }
        }

        [Fact]
        public void TheLobbyDisplayPlaysItsSoundAndPicksAnIdle()
        {
            Host.StartRun();
            GameObject display = Object.Instantiate(SurvivorCatalog.allSurvivorDefs.Single().displayPrefab);
            Engine.StepOnce();
            // The display plays its sound on the first frame it exists.
            Assert.Contains(Host.log, l => l.StartsWith("[sound] 1200284905"));
            Animator animator = display.GetComponent<Animator>();
            // The idle animation starts at NextState 0. About a second later it picks a state from
            // 1 to 10.
            Assert.Equal(0, animator.GetInteger("NextState"));
            Engine.Step(1.2f);
            Assert.InRange(animator.GetInteger("NextState"), 1, 10);
        }
    }
}
