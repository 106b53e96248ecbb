/*
 * Tests how the HUD hooks lay out TheGame's card table and crosshair, fill the hand's tooltips,
 * and mirror the skill cooldowns and the equipment on the cards. Each test starts a run, changes
 * the body through TheGameRunComponent.Instance or the TheGame component, and steps the engine
 * before reading the UI objects.
 */
using System.Linq;
using HouseMod2.SkillStates;
using HouseMod2.SkillStates.House;
using RoR2;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HouseMod2.Tests
{
    public class HudTests
    {
        [Fact]
        public void TheHudHooksBuildTheCardTableAndCrosshair()
        {
            CharacterBody body = Host.StartRun();
            TheGameRunComponent run = TheGameRunComponent.Instance;
            // The run component keeps the game HUD it was hooked into and parents its table to the
            // HUD's main container.
            Assert.Same(Game.hud, run.hud);
            Assert.Same(Game.hud.mainContainer.transform, run.TheGameHud.transform.parent);
            // The table is anchored to the bottom-right corner at the position set in the config.
            Assert.Equal(new Vector2(1, 0), run.HUDrectTransform.anchorMin);
            Assert.Equal(Modules.Config.hudPosition.Value, run.HUDrectTransform.anchoredPosition);
            // TheGame scales the table up and hides the vanilla cluster once it takes the HUD.
            Assert.Equal(new Vector3(1.7f, 1.7f, 0f), run.HUDrectTransform.localScale);
            Assert.Equal(Vector3.zero, run.defualtUI.localScale);
            Assert.Equal(new Vector3(3, 3, 1), run.TheGameHud.GetComponent<ChildLocator>().FindChild("Cylinder").localScale);
            // The crosshair's parent is anchored at the screen centre.
            RectTransform crosshair = run.CrosshairTransform.parent.GetComponent<RectTransform>();
            Assert.Equal(new Vector2(0.5f, 0.5f), crosshair.anchorMin);
            Assert.Equal(Vector3.one, run.CrosshairTransform.localScale);
            // All three hand slots and the equipment icon need both the card tooltip component and
            // a TooltipProvider for hover text.
            Assert.All(new[] { run.GFXslot1, run.GFXslot2, run.GFXslot3, run.equipImage }, image =>
            {
                Assert.NotNull(image.GetComponent<CardTooltipComponent>());
                Assert.NotNull(image.GetComponent<TooltipProvider>());
            });
            Host.NoExceptions();
        }

        [Fact]
        public void TooltipsShowTheCardsInHand()
        {
            CharacterBody body = Host.StartRun();
            TheGame game = body.GetComponent<TheGame>();
            TheGameRunComponent run = TheGameRunComponent.Instance;
            int[] hand = { game.Slot1, game.Slot2, game.Slot3 };
            Image[] slots = { run.GFXslot1, run.GFXslot2, run.GFXslot3 };
            for (int i = 0; i < 3; i++)
            {
                TooltipProvider tooltip = slots[i].GetComponent<TooltipProvider>();
                // Card ids start at 1, so id − 1 indexes the name, description and colour tables.
                Assert.Equal(Language.GetString(TheGame.cardNameTokens[hand[i] - 1]), tooltip.overrideTitleText);
                Assert.Equal(Language.GetString(TheGame.cardDescriptionTokens[hand[i] - 1]), tooltip.overrideBodyText);
                Assert.Equal(TheGame.cardColors[hand[i] - 1], tooltip.titleColor);
            }
        }

        [Fact]
        public void TheHudFollowsCooldownsAndEquipment()
        {
            CharacterBody body = Host.StartRun();
            TheGameRunComponent run = TheGameRunComponent.Instance;
            // A ready card shows no cooldown text.
            Assert.Equal("", run.CardTexts[1].text);
            body.GetComponent<TheGame>().Slot2 = 13; //Jack
            Assert.True(Game.Press(body, SkillSlot.Utility));
            Engine.Step(1.1f);
            // The utility's 8 s cooldown shows on the second card.
            Assert.Equal("7", run.CardTexts[1].text);
            // At that moment 6.9 s of the 8 s cooldown remain. The text rounds this up to 7, and
            // the fill is 6.9 / 8 ≈ 0.86.
            Assert.InRange(run.CardFills[1].fillAmount, 0.8f, 0.9f);
            Assert.Equal(new Vector3(1, 1, 0), run.CardFills[4].transform.localScale);

            body.inventory.SetEquipmentIndex(RoR2Content.Equipment.Fruit.equipmentIndex);
            // The HUD needs two frames to pick up the new equipment.
            Engine.StepOnce();
            Engine.StepOnce();
            Assert.Equal("1", run.equipStack.text);
            Assert.Equal("Foreign Fruit", run.equipImage.GetComponent<TooltipProvider>().overrideTitleText);
            Assert.True(body.equipmentSlot.ExecuteIfReady());
            Engine.StepOnce();
            // Once the fruit is used, its 45 s cooldown shows on the equipment icon.
            Assert.Equal("45", run.equipCooldown.text);
        }
    }
}
