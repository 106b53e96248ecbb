/*
 * Builds the survivor at load time by cloning the game's Commando body, retuning it, and attaching
 * the mod's card-game and targeting components. CreateCharacter works in a fixed order: body
 * stats, the model, the skill families, then the display model and the SurvivorDef that points at
 * both prefabs. characterPrefab is shared state: AddSkillFamily adds its GenericSkill components
 * to it, so the prefab must be set first. Every SkillDef, SkillFamily, body prefab and survivor
 * def is added to ContentPacks' lists as it is made, so this must run before
 * ContentPacks.CreateContentPack copies them.
 */
using System;
using System.Linq;
using EntityStates;
using HouseMod2.SkillStates;
using HouseMod2.SkillStates.House;
using HouseMod2.SkillStates.Stinger;
using R2API;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Rendering;

namespace HouseMod2.Modules.Survivors
{
    /// <summary>
    /// Builds The House from the game's own body: his model, skill families, passive, lobby display
    /// and survivor def, each listed for the content pack.
    /// </summary>
    internal static class House
    {
        internal static GameObject characterPrefab;
        internal static GameObject displayPrefab;
        internal static SurvivorDef survivorDef;

        private const string prefix = House2Plugin.developerPrefix + "_HOUSE_BODY_";

        internal static void CreateCharacter()
        {
            // The game's body brings the body components, an equipment slot, a network identity
            // and the Body and Weapon state machines.
            characterPrefab = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody"), "HouseBody", true);
            CharacterBody body = characterPrefab.GetComponent<CharacterBody>();
            body.baseNameToken = prefix + "NAME";
            body.subtitleNameToken = prefix + "SUBTITLE";
            // The same colour is copied to the survivor def's primaryColor below.
            body.bodyColor = new Color(0.92f, 0.11f, 0.14f);
            body.portraitIcon = Assets.iconCardAce;
            body.baseMaxHealth = 110f;
            body.baseDamage = 12f;
            // TheGame holds the hand and cylinder that Roulette draws rounds from, and
            // HenryTracker supplies Stinger's target.
            characterPrefab.AddComponent<TheGame>();
            characterPrefab.AddComponent<Components.HenryTracker>();

            GameObject model = PrefabAPI.InstantiateClone(Assets.mdlHouse, "mdlHouse", false);
            // With worldPositionStays false, the model keeps its local pose and sits at the body's
            // origin.
            model.transform.SetParent(characterPrefab.transform, false);
            characterPrefab.GetComponent<ModelLocator>().modelTransform = model.transform;
            SetupCharacterModel(model, body, new CustomRendererInfo[]
            {
                new CustomRendererInfo { childName = "HouseMesh", material = Assets.matHouse }
            });

            SkillLocator skillLocator = characterPrefab.GetComponent<SkillLocator>();
            // The passive has no activation state; it only carries the tokens and icon that
            // describe the deck rules.
            skillLocator.passiveSkill = new SkillLocator.PassiveSkill
            {
                enabled = true,
                skillNameToken = prefix + "DECKSLOT_NAME",
                skillDescriptionToken = prefix + "DECKSLOT_DESCRIPTION",
                keywordToken = prefix + "DECKSLOT_KEYWORD",
                icon = Assets.iconCardJoker
            };
            // The three card slots share one skill: DeckSlot plays the card of the slot it was
            // activated from.
            SkillDef deckSlot = CreateSkillDef("HouseDeckSlot", "DECKSLOT", typeof(DeckSlot), "Body", DeckSlot.Cooldown, InterruptPriority.Skill, Assets.iconCardJoker);
            // Roulette runs on the Weapon machine with no recharge, while the card skill and
            // Stinger use Body, so a shot does not occupy the machine a card plays on.
            skillLocator.primary = AddSkillFamily("Primary", CreateSkillDef("HouseRoulette", "STANDARD_SHOT", typeof(Roulette), "Weapon", 0f, InterruptPriority.Any, Assets.BulletStandard));
            // DeckSlot is the secondary's default, and Stinger is variant 1, the one a loadout
            // picks by index 1.
            skillLocator.secondary = AddSkillFamily("Secondary", deckSlot, CreateSkillDef("HouseStinger", "SECONDARY_STINGER", typeof(StingerEntry), "Body", 4f, InterruptPriority.Skill, Assets.iconCardSwords));
            skillLocator.utility = AddSkillFamily("Utility", deckSlot);
            skillLocator.special = AddSkillFamily("Special", deckSlot);

            displayPrefab = PrefabAPI.InstantiateClone(Assets.mdlHouse, "HouseDisplay", false);
            displayPrefab.AddComponent<LoadoutDiplayRandomizer>();

            survivorDef = ScriptableObject.CreateInstance<SurvivorDef>();
            survivorDef.cachedName = "House";
            survivorDef.bodyPrefab = characterPrefab;
            survivorDef.displayPrefab = displayPrefab;
            survivorDef.displayNameToken = prefix + "NAME";
            survivorDef.descriptionToken = prefix + "DESCRIPTION";
            survivorDef.outroFlavorToken = prefix + "OUTRO_FLAVOR";
            survivorDef.mainEndingEscapeFailureFlavorToken = prefix + "OUTRO_FAILURE";
            survivorDef.primaryColor = body.bodyColor;
            survivorDef.desiredSortPosition = 100f;

            ContentPacks.bodyPrefabs.Add(characterPrefab);
            ContentPacks.survivorDefs.Add(survivorDef);
        }

        // Each renderer info names a child of the model; a missing material keeps the renderer's own.
        private static void SetupCharacterModel(GameObject model, CharacterBody body, CustomRendererInfo[] rendererInfos)
        {
            CharacterModel characterModel = model.AddComponent<CharacterModel>();
            ChildLocator childLocator = model.GetComponent<ChildLocator>();
            characterModel.body = body;
            characterModel.baseRendererInfos = rendererInfos.Select(info =>
            {
                // Every childName must name a child in the model's ChildLocator; otherwise
                // FindChild gives null and GetComponent on it throws.
                Renderer renderer = childLocator.FindChild(info.childName).GetComponent<Renderer>();
                return new CharacterModel.RendererInfo
                {
                    renderer = renderer,
                    defaultMaterial = info.material ? info.material : renderer.material,
                    defaultShadowCastingMode = ShadowCastingMode.On,
                    ignoreOverlays = info.ignoreOverlays
                };
            }).ToArray();
            characterModel.itemDisplayRuleSet = ItemDisplays.itemDisplayRuleSet;
        }

        private static SkillDef CreateSkillDef(string skillName, string token, Type state, string stateMachine, float cooldown, InterruptPriority interruptPriority, Sprite icon)
        {
            SkillDef skillDef = ScriptableObject.CreateInstance<SkillDef>();
            skillDef.name = skillName;
            skillDef.skillName = skillName;
            skillDef.skillNameToken = prefix + token + "_NAME";
            skillDef.skillDescriptionToken = prefix + token + "_DESCRIPTION";
            // Every skill made here, Roulette and Stinger included, lists the DECKSLOT keyword.
            skillDef.keywordTokens = new string[] { prefix + "DECKSLOT_KEYWORD" };
            skillDef.icon = icon;
            skillDef.activationState = new SerializableEntityStateType(state);
            skillDef.activationStateMachineName = stateMachine;
            // A cooldown of 0, as Roulette's, means no recharge wait.
            skillDef.baseRechargeInterval = cooldown;
            skillDef.interruptPriority = interruptPriority;
            ContentPacks.skillDefs.Add(skillDef);
            return skillDef;
        }

        // The first skill def is the family's default; the others are the loadout's other choices.
        private static GenericSkill AddSkillFamily(string slot, params SkillDef[] skillDefs)
        {
            SkillFamily skillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            skillFamily.name = "House" + slot + "Family";
            skillFamily.variants = skillDefs.Select(skillDef => new SkillFamily.Variant { skillDef = skillDef }).ToArray();
            // Each call adds another GenericSkill component to the prefab, and the returned
            // component is what ties a SkillLocator slot to its family.
            GenericSkill skill = characterPrefab.AddComponent<GenericSkill>();
            skill.skillName = "House" + slot;
            skill._skillFamily = skillFamily;
            ContentPacks.skillFamilies.Add(skillFamily);
            return skill;
        }
    }
}
