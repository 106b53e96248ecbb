/*
 * Sets up a BepInEx plugin. On Awake it records which optional plugins are present, runs each
 * module's registration, registers a network message type, builds the character and content pack,
 * and then installs hooks. A RecalculateStats hook adds speed, attack speed and luck to bodies
 * with Lucky7buff. Two HUD.Awake hooks create a card-table HUD and a crosshair from prefabs and
 * look up their parts by ChildLocator name. They pass those parts to one shared
 * TheGameRunComponent.
 */
using BepInEx;
using BepInEx.Bootstrap;
using R2API.Utils;
using R2API.Networking;
using RoR2;
using RoR2.Projectile;
using System.Security;
using System.Security.Permissions;
using R2API;
using UnityEngine;
using System;
using static UnityEngine.Object;
using BepInEx.Configuration;
using EntityStates;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#pragma warning disable CS0618

[assembly: SecurityPermission(SecurityAction.RequestMinimum, SkipVerification = true)]

namespace HouseMod2
{
    /// <summary>
    /// Soft dependencies let this plugin load without Starstorm2, AncientScepter or
    /// ScrollableLobbyUI, but make it load after them when they are present; R2API is required.
    /// </summary>
    [BepInDependency("com.TeamMoonstorm.Starstorm2", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.DestroyedClone.AncientScepter", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.KingEnderBrine.ScrollableLobbyUI", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    [BepInPlugin(MODUID, MODNAME, MODVERSION)]

    [R2APISubmoduleDependency(new string[]
    {
                nameof(PrefabAPI),
                nameof(LanguageAPI),
                nameof(SoundAPI),
                nameof(NetworkingAPI)
    })]

    public class House2Plugin : BaseUnityPlugin
    {    
        public const string MODUID = "com.ValroDor.HouseMod";
        public const string MODNAME = "HouseMod";
        public const string MODVERSION = "1.4.0";

        public const string developerPrefix = "VALRODOR";

        // Set in Awake to the loaded plugin object.
        public static House2Plugin instance;

        // These are filled once in Awake and stay false when the matching plugin is absent.
        public static bool starstormInstalled = false;
        public static bool scepterInstalled = false;
        public static bool scrollableLobbyInstalled = false;

        // Steps run in a fixed sequence: the optional-plugin flags come first, then module
        // registration, then the message type, the character and the content pack, with the hooks
        // attached last.
        void Awake()
        {
            instance = this;
            // The soft dependencies load those plugins first, so when installed they are already
            // listed in Chainloader.PluginInfos here.
            if (Chainloader.PluginInfos.ContainsKey("com.TeamMoonstorm.Starstorm2")) starstormInstalled = true;
            if (Chainloader.PluginInfos.ContainsKey("com.DestroyedClone.AncientScepter")) scepterInstalled = true;
            if (Chainloader.PluginInfos.ContainsKey("com.KingEnderBrine.ScrollableLobbyUI")) scrollableLobbyInstalled = true;
            Modules.Assets.PopulateAssets();            
            Modules.Config.ReadConfig();
            Modules.States.RegisterStates();
            Modules.Buffs.RegisterBuffs();
            Modules.Projectiles.RegisterProjectiles();    
            Modules.Tokens.AddTokens();
            Modules.ItemDisplays.PopulateDisplays();

            // Registers TheHouseNetwork with NetworkingAPI so that this message type can be sent
            // and received between clients and host.
            NetworkingAPI.RegisterMessageType<HouseMod2.SkillStates.House.Networking.TheHouseNetwork>();

            Modules.Survivors.House.CreateCharacter();
            new Modules.ContentPacks().CreateContentPack();          
            Hook();
        }
        void Start()
        {   
        }

        // CardTableHUD and CylinderHUD both hook HUD.Awake, so each new HUD gets both the card
        // table and the crosshair. Each calls orig first, so the game's own HUD setup has run
        // before they add anything.
        private void Hook()
        {
            On.RoR2.CharacterBody.RecalculateStats += CharacterBody_RecalculateStats;
            On.RoR2.UI.HUD.Awake += CardTableHUD;
            On.RoR2.UI.HUD.Awake += CylinderHUD;
        }

        // Runs the game's calculation first and then adds fixed bonuses to the values it just
        // computed. Because orig recomputes moveSpeed and attackSpeed on each call, the additions
        // do not pile up. Example: a body computed at moveSpeed 7 and attackSpeed 1 ends at 12 and
        // 1.5 while it has Lucky7buff.
        private void CharacterBody_RecalculateStats(On.RoR2.CharacterBody.orig_RecalculateStats orig, CharacterBody self)
        {
            orig(self);
            if (self)
            {
                if (self.HasBuff(Modules.Buffs.Lucky7buff))
                {
                    self.moveSpeed += 5f;
                    self.attackSpeed += 0.5f;
                    self.master.OnInventoryChanged();
                    // The luck bonus is added after the OnInventoryChanged call, so it sits on top
                    // of whatever that call leaves in luck.
                    self.master.luck += 5f;
                }
                else
                {
                    // The null check skips bodies that have no master.
                    if (self.master)
                    {
                        self.master.OnInventoryChanged();
                    }
                }
            }
        }
        // Builds the card-table HUD for each new HUD. It picks the simple or full prefab from
        // config and docks it at the bottom right of the main container. It then looks up its
        // parts and stores them on the shared run component.
        private void CardTableHUD(On.RoR2.UI.HUD.orig_Awake orig, RoR2.UI.HUD self)
        {
            orig(self);
            RoR2.UI.HUD Hud = self;
            GameObject TheGameHud;
            if (Modules.Config.hudSimplified.Value)
            {
                TheGameHud = Instantiate(Modules.Assets.TheGameHUDSimple);
            }
            else
            {
                TheGameHud = Instantiate(Modules.Assets.TheGameHUD);
            }
            TheGameHud.transform.SetParent(Hud.mainContainer.transform);

            RectTransform HUDrectTransform = TheGameHud.GetComponent<RectTransform>();
            // Anchors at (1, 0) pin it to the bottom-right corner, so hudPosition is an offset
            // from that corner. A zero localScale leaves it drawing nothing until its scale is
            // raised.
            HUDrectTransform.anchorMin = new Vector2(1, 0);
            HUDrectTransform.anchorMax = new Vector2(1, 0);
            HUDrectTransform.sizeDelta = Vector2.zero;
            HUDrectTransform.localScale = Vector2.zero;
            HUDrectTransform.anchoredPosition = Modules.Config.hudPosition.Value;
            ChildLocator childLocator = TheGameHud.GetComponent<ChildLocator>();


            // Each name must match a child registered on the prefab's ChildLocator; a name that is
            // not found makes the GetComponent call on that line fail.
            Image GFXslot1 = childLocator.FindChild("CardSlot1").GetComponent<Image>();
            Image GFXslot2 = childLocator.FindChild("CardSlot2").GetComponent<Image>();
            Image GFXslot3 = childLocator.FindChild("CardSlot3").GetComponent<Image>();
            Text DrawPile = childLocator.FindChild("Draw").GetComponent<Text>();
            Text DiscardPile = childLocator.FindChild("Discard").GetComponent<Text>();
            Animator animator = TheGameHud.GetComponent<Animator>();
            Image[] GFXBullet = new Image[6]{
            childLocator.FindChild("Round1").GetComponent<Image>(),
            childLocator.FindChild("Round2").GetComponent<Image>(),
            childLocator.FindChild("Round3").GetComponent<Image>(),
            childLocator.FindChild("Round4").GetComponent<Image>(),
            childLocator.FindChild("Round5").GetComponent<Image>(),
            childLocator.FindChild("Round6").GetComponent<Image>(),
            };
            // Indices 0–2 hold the card fill images and 3–5 hold the matching fade images, in slot
            // order.
            Image[] CardFills = new Image[6]{
            childLocator.FindChild("CardFill1").GetComponent<Image>(),
            childLocator.FindChild("CardFill2").GetComponent<Image>(),
            childLocator.FindChild("CardFill3").GetComponent<Image>(),
            childLocator.FindChild("CardFade1").GetComponent<Image>(),
            childLocator.FindChild("CardFade2").GetComponent<Image>(),
            childLocator.FindChild("CardFade3").GetComponent<Image>(),
            };
            Text[] CardTexts = new Text[3]{
            childLocator.FindChild("CardText1").GetComponent<Text>(),
            childLocator.FindChild("CardText2").GetComponent<Text>(),
            childLocator.FindChild("CardText3").GetComponent<Text>()
            };
            Text[] CardStacks = new Text[3]{
            childLocator.FindChild("CardStack1").GetComponent<Text>(),
            childLocator.FindChild("CardStack2").GetComponent<Text>(),
            childLocator.FindChild("CardStack3").GetComponent<Text>()
            };
            Image equipImage = childLocator.FindChild("Equipment").GetComponent<Image>();
            Image equipFrame = childLocator.FindChild("EquipFrame").GetComponent<Image>();
            Image equipFade = childLocator.FindChild("EquipFade").GetComponent<Image>();
            Text equipStack = childLocator.FindChild("EquipStacks").GetComponent<Text>();
            Text equipCooldown = childLocator.FindChild("EquipCooldownText").GetComponent<Text>();
            Transform equipFill = childLocator.FindChild("EquipFill").GetComponent<Transform>();

            // With hudCylinder off, the cylinder is collapsed to zero scale; with it on, it is
            // enlarged three times on x and y.
            if (!Modules.Config.hudCylinder.Value)
            {
                childLocator.FindChild("Cylinder").localScale = Vector2.zero;
            } else
            {
                childLocator.FindChild("Cylinder").localScale = new Vector3(3f, 3f, 1f);
            }

            // Walks the game's HUD hierarchy down to BottomRightCluster; a missing step returns
            // null, and the next Find then fails.
            Transform defualtUI = Hud.mainContainer.transform.Find("MainUIArea");
            defualtUI = defualtUI.Find("SpringCanvas");
            defualtUI = defualtUI.Find("BottomRightCluster");

            #region HUD/GFX My UI Init
            // Only the three card slot images and the equipment image get a CardTooltipComponent;
            // fills, texts and bullets do not.
            GFXslot1.gameObject.AddComponent<SkillStates.House.CardTooltipComponent>();
            GFXslot2.gameObject.AddComponent<SkillStates.House.CardTooltipComponent>();
            GFXslot3.gameObject.AddComponent<SkillStates.House.CardTooltipComponent>();
            equipImage.gameObject.AddComponent<SkillStates.House.CardTooltipComponent>();
            /*
             * Some things don't go to plan quiet easily. Normally, your RUN would be set and stay the same pretty much everytime
             * I had NO IDEA that there was a way to actually restart the game entirely without quiting out. This means the map isn't re-loaded, and entire components/scripts don't REALLY get re-initalized
             * I use hooks for a bunch of the HUD preparation, but if that gets messed up by a game restart, I need to ensure the next code is called
             * I'm not sure about using it for other things, but Scripting components are an awesome way to do this.
             */

            SkillStates.House.TheGameRunComponent theGameRunComponent = SkillStates.House.TheGameRunComponent.Instance;
            // Reuses the component through Instance or adds one to the current Run's object, so
            // Run.instance must exist when the HUD wakes.
            if (!theGameRunComponent)
            {
                theGameRunComponent = Run.instance.gameObject.AddComponent<SkillStates.House.TheGameRunComponent>();
            }
            // Both HUD hooks write into this one component. Each of them assigns childLocator and
            // hud, so the value that remains comes from whichever handler runs second.
            theGameRunComponent.animator = animator;
            theGameRunComponent.CardFills = CardFills;
            theGameRunComponent.CardStacks = CardStacks;
            theGameRunComponent.CardTexts = CardTexts;
            theGameRunComponent.childLocator = childLocator;
            theGameRunComponent.DiscardPile = DiscardPile;
            theGameRunComponent.DrawPile = DrawPile;
            theGameRunComponent.GFXBullet = GFXBullet;
            theGameRunComponent.GFXslot1 = GFXslot1;
            theGameRunComponent.GFXslot2 = GFXslot2;
            theGameRunComponent.GFXslot3 = GFXslot3;
            theGameRunComponent.hud = Hud;
            theGameRunComponent.TheGameHud = TheGameHud;
            theGameRunComponent.HUDrectTransform = HUDrectTransform;
            theGameRunComponent.defualtUI = defualtUI;
            theGameRunComponent.equipCooldown = equipCooldown;
            theGameRunComponent.equipFade = equipFade;
            theGameRunComponent.equipFill = equipFill;
            theGameRunComponent.equipFrame = equipFrame;
            theGameRunComponent.equipImage = equipImage;
            theGameRunComponent.equipStack = equipStack;
            #endregion
        }

        // Builds the crosshair overlay for each new HUD. It is centred, and only its bullets, card
        // displays, animator and cylinder go to the run component.
        private void CylinderHUD(On.RoR2.UI.HUD.orig_Awake orig, RoR2.UI.HUD self)
        {
            orig(self);
            RoR2.UI.HUD Hud = self;
            GameObject TheGameCrosshair;
            if (Modules.Config.crosshairSimplified.Value)
            {
                TheGameCrosshair = Instantiate(Modules.Assets.TheGameCrosshairSimple);
            } else
            {
                TheGameCrosshair = Instantiate(Modules.Assets.TheGameCrosshair);
            }
            TheGameCrosshair.transform.SetParent(Hud.mainContainer.transform);

            RectTransform CrosshairRectTransform = TheGameCrosshair.GetComponent<RectTransform>();
            // Anchors at (0.5, 0.5) centre it on screen, so crosshairPosition is an offset from
            // the centre.
            CrosshairRectTransform.anchorMin = new Vector2(0.5f, 0.5f );
            CrosshairRectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            CrosshairRectTransform.sizeDelta = Vector2.zero;
            CrosshairRectTransform.anchoredPosition = Modules.Config.crosshairPosition.Value;
            ChildLocator childLocator = TheGameCrosshair.GetComponent<ChildLocator>();
            Animator animator2 = TheGameCrosshair.GetComponent<Animator>();
            Image[] GFXBullet2 = new Image[6] {
            childLocator.FindChild("Round1").GetComponent<Image>(),
            childLocator.FindChild("Round2").GetComponent<Image>(),
            childLocator.FindChild("Round3").GetComponent<Image>(),
            childLocator.FindChild("Round4").GetComponent<Image>(),
            childLocator.FindChild("Round5").GetComponent<Image>(),
            childLocator.FindChild("Round6").GetComponent<Image>(),
            };
            Image[] CrosshairCardDisplays = new Image[3] {
            childLocator.FindChild("CardDisplay1").GetComponent<Image>(),
            childLocator.FindChild("CardDisplay2").GetComponent<Image>(),
            childLocator.FindChild("CardDisplay3").GetComponent<Image>()
            };
            // The crosshair's cylinder starts at zero scale whatever the config says.
            Transform CrosshairTransform = childLocator.FindChild("Cylinder");
            CrosshairTransform.localScale = Vector2.zero;

            SkillStates.House.TheGameRunComponent theGameRunComponent = SkillStates.House.TheGameRunComponent.Instance;
            if (!theGameRunComponent)
            {
                theGameRunComponent = Run.instance.gameObject.AddComponent<SkillStates.House.TheGameRunComponent>();
            }
            // Separate animator2 and GFXBullet2 fields keep the crosshair's references from
            // replacing the card table's animator and GFXBullet.
            theGameRunComponent.animator2 = animator2;

            theGameRunComponent.childLocator = childLocator;
            theGameRunComponent.GFXBullet2 = GFXBullet2;
            theGameRunComponent.hud = Hud;
            theGameRunComponent.CrosshairCardDisplays = CrosshairCardDisplays;
            theGameRunComponent.CrosshairTransform = CrosshairTransform;
        }
    }
}
