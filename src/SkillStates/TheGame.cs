/*
 * Runs a per-character card-and-revolver minigame and draws it on a custom HUD and crosshair. A
 * 51-card deck is shuffled and dealt three cards at a time into Slot1..Slot3. A six-round cylinder
 * is refilled, and its firing order reshuffled, whenever a refill is requested or every round is
 * spent; Bullets hands the rounds out one by one. FixedUpdate handles the timing: after about 0.5
 * s it settles authority and sends a network message, and after about 1 s it collects HUD widgets
 * from TheGameRunComponent and deals the first hand. It also mirrors skill and equipment cooldowns
 * onto the HUD and releases queued card missiles. The two HUD.Awake-shaped methods build the card
 * table and the crosshair and leave their widget references on TheGameRunComponent, where
 * FixedUpdate picks them up.
 */
using System;
using BepInEx;
using HouseMod2.Modules;
using HouseMod2.SkillStates.House;
using RoR2;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;
using EntityStates;
using UnityEngine.Networking;
using RoR2.Projectile;
using UnityEngine.Rendering;
using R2API.Networking.Interfaces;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

namespace HouseMod2.SkillStates
{
    /// <summary>
    /// Expects to sit on the same GameObject as a CharacterBody and InputBankTest, since Awake
    /// fetches both with GetComponent and FixedUpdate dereferences characterBody on every tick.
    /// </summary>
    public class TheGame : MonoBehaviour
    {
        private void Start()
        {
            // Both CardArts tables hold 21 sprites in card-value order, so a card of value v is
            // shown with CardArts[v - 1]; the config setting only chooses which art set is used.
            if (Config.hudSimplified.Value)
            {
                CardArts = new Sprite[]
                {
                    Assets.iconCardClub,
                    Assets.iconCardDiamond,
                    Assets.iconCardHeart,
                    Assets.iconCardSpade,
                    Assets.iconCardJackpot,
                    Assets.iconCard52,
                    Assets.iconCardSnake,
                    Assets.iconCardBust,
                    Assets.iconCardSwords,
                    Assets.iconCardCoins,
                    Assets.iconCardTower,
                    Assets.iconCardJoker,
                    Assets.iconCardJack,
                    Assets.iconCardQueen,
                    Assets.iconCardKing,
                    Assets.iconCardAce,
                    Assets.iconCardFortune,
                    Assets.iconCardRRoullete,
                    Assets.iconCardAllIn,
                    Assets.iconCardFortune,
                    Assets.iconCardThreeofAKind
                };
            }
            else
            {
                CardArts = new Sprite[]
                {
                    Assets.CardClubs,
                    Assets.CardDiamonds,
                    Assets.CardHearts,
                    Assets.CardSpades,
                    Assets.CardJackpot,
                    Assets.Card52,
                    Assets.CardSnakeEyes,
                    Assets.CardBust,
                    Assets.CardSwords,
                    Assets.CardCoins,
                    Assets.CardTower,
                    Assets.CardJoker,
                    Assets.CardJack,
                    Assets.CardQueen,
                    Assets.CardKing,
                    Assets.CardAce,
                    Assets.CardStack,
                    Assets.CardRussianRoulette,
                    Assets.CardAllIn,
                    Assets.CardFortune,
                    Assets.CardThreeOfAKind                    
                };
            }
            // Indexed directly by a round's value in RouletteAmmo, where 0 is a spent chamber;
            // Draw only produces values 0 through 6, and entries past that are reached only if
            // other code writes larger values.
            BulletArts = new Sprite[]
            {
                Assets.BulletEmpty,
                Assets.BulletStandard,
                Assets.BulletBuck,
                Assets.BulletWound,
                Assets.BulletExplosive,
                Assets.BulletBlank,
                Assets.BulletSnake,
                null,
                Assets.BulletTripple,
                Assets.BulletAce
            };
            // Holds 51 card values from 1 to 21, several repeated. That is exactly 17 hands of
            // three, which Draw relies on to know when to reshuffle.
            Deck = new int[]
                { 
                1, 1, 1, 1,     //Clubs
                2, 2, 2, 2,     //Diamonds
                3, 3, 3, 3,     //Hearts
                4, 4, 4, 4,     //Spades
                5, 6, 7,
                7, 7, 7,
                8, 8, 8, 8,
                9, 9,
                10, 10, 10, 10,
                11, 12,
                13, 13, 13,
                14, 14, 14,
                15, 15, 15,
                16, 16, 16,
                17, 18, 19, 20, 21
                };
        }

        /// <summary>
        /// Firing order of the six chambers as a permutation of 0..5. Draw shuffles it in place, so
        /// it stays a permutation of the same six indices.
        /// </summary>
        public int[] RouletteOrder =
        {
            0, 1, 2, 3, 4, 5
        };

        /// <summary>
        /// Source of every deck and cylinder roll. It must be assigned before the first Shuffle,
        /// which FixedUpdate calls about one second after spawn.
        /// </summary>
        public RNGesus random;
        /// <summary>
        /// Round value per chamber. 0 is empty and Bullets zeroes a chamber once it is fired; the
        /// array stays null until the first Draw(true).
        /// </summary>
        public int[] RouletteAmmo;
        /// <summary>
        /// Slot1..Slot3 hold the card values (1..21) of the current hand, set together by Draw.
        /// </summary>
        public int Slot1;
        public int Slot2;
        public int Slot3;
        /// <summary>
        /// Position in Deck of the next undealt card. It is always a multiple of 3 and runs from 0
        /// to 51.
        /// </summary>
        public int[] Deck;
        /// <summary>
        /// Reset to 0 by Shuffle and raised by 3 per Draw. At 51 the next Draw reshuffles first.
        /// </summary>
        public int Drawn;
        public HUD hud;

        private ChildLocator childLocator;
        private Sprite[] CardArts;
        private Sprite[] BulletArts;
        private GameObject TheGameHud;
        private GameObject TheGameCrosshair;
        private Image GFXslot1;
        private Image GFXslot2;
        private Image GFXslot3;
        private Text DrawPile;
        private Text DiscardPile;
        private Image[] CardFills;
        private Text[] CardTexts;
        private Text[] CardStacks;
        private Image[] CrosshairCardDisplays;
        private Image equipImage, equipFrame, equipFade;
        private Text equipStack, equipCooldown;
        private Transform equipFill;
        private EquipmentIndex equipIndex;
        private Animator animator;
        private Animator animator2;
        private float CardDelay;
        /// <summary>
        /// Number of rounds already taken from the cylinder since the last Draw. Bullets refuses to
        /// fire once it reaches 6.
        /// </summary>
        public int currentShot = 0;
        private bool initiate = true;
        /// <summary>
        /// Set by Draw and consumed by FixedUpdate, so the card art is refreshed after CardDelay
        /// runs out rather than on the same tick as the deal.
        /// </summary>
        private bool CardUpdate = false;
        /// <summary>
        /// HUDelay/HUDtime and nwDelay/nwTime are one-shot countdowns in FixedUpdate. The 0.5 s
        /// network step always finishes before the 1 s HUD step, so isAuthority is already known
        /// when the HUD is wired up.
        /// </summary>
        private bool HUDelay = true;
        private float HUDtime = 1;
        private bool nwDelay = true;
        private float nwTime = 0.5f;
        private Image[] GFXBullet;
        private Image[] GFXBullet2;
        private Transform defualtUI;
        private RectTransform HUDrectTransform;
        private Transform CrosshairTransform;
        private bool isAuthority = false;

        /// <summary>
        /// Fisher–Yates pass from the last card down, where each card swaps with a random position
        /// at or below it. Resetting Drawn makes the whole deck available again.
        /// </summary>
        public void Shuffle()
        {
            for (var i = Deck.Length - 1; i > 0; i--)
            {
                int r = random.Next(0, i + 1);
                int tmp = Deck[i];
                Deck[i] = Deck[r];
                Deck[r] = tmp;
            }
            // The swaps only reorder values, so the deck keeps its same 51 cards; only the dealing
            // position starts over.
            Drawn = 0;
        }

        /// <summary>
        /// Deals the next three cards and, when ammo is true or the cylinder is fully spent, loads
        /// a new cylinder. It also resets the shot counter, restarts the draw animations on
        /// authority and queues both HUD refreshes.
        /// </summary>
        public void Draw(Boolean ammo)
        {
            // Hands start at 0, 3, … 48, so the last hand reads indices 48–50. Once Drawn is 51
            // another hand would run off the end of the deck, so the deck is reshuffled first.
            if (Drawn>50)
            {
                Shuffle();
            }
            Slot1 = Deck[Drawn];
            Slot2 = Deck[Drawn + 1];
            Slot3 = Deck[Drawn + 2];
            Drawn += 3;
            // The non-short-circuit | still evaluates the right side when ammo is true, and the
            // null check keeps that safe before the first fill. An all-zero cylinder, meaning all
            // six chambers were fired, also forces a refill.
            if (ammo | (RouletteAmmo != null && Array.TrueForAll(RouletteAmmo, round => round == 0)))
            {
                // Four chambers always hold value 1. The fifth and sixth default to 1 too; the
                // fifth is rerolled only when the first coin roll comes up 1, and the sixth only
                // when a second roll also does.
                int Lethal = 1;
                int blank = 1;
                if (random.Next(0, 2) == 1)
                {
                    Lethal = random.Next(1, 7);
                    if (random.Next(0,2) == 1)
                    {
                        blank = random.Next(1, 7);
                    }
                }
                // The chamber layout is fixed. Randomness at the chamber level comes only from
                // RouletteOrder, which decides the order in which Bullets visits these six slots.
                RouletteAmmo = new int[] { 1, 1, 1, 1, Lethal, blank };
                for (var i = RouletteOrder.Length - 1; i > 0; i--)
                {
                    int r = random.Next(0, i + 1);
                    int tmp = RouletteOrder[i];
                    RouletteOrder[i] = RouletteOrder[r];
                    RouletteOrder[r] = tmp;
                }
            }
            // A new hand always restarts the cylinder at its first shot, even when the old rounds
            // were kept because ammo was false and some remained.
            currentShot = 0;
            if (TheGameHud && isAuthority)
            {
                animator.PlayInFixedTime("Draw",0);
                animator2.PlayInFixedTime("Draw", 0);
            }
            // The card art waits for FixedUpdate's CardDelay countdown, while the bullet display
            // is refreshed immediately below.
            CardUpdate = true;
            UpdateBulletHUD();
        }

        /// <summary>
        /// Returns the value of the next chamber in firing order and marks that chamber empty (0),
        /// or returns -1 once six shots have been taken since the last Draw. It requires Draw(true)
        /// to have run so that RouletteAmmo exists.
        /// </summary>
        public Int32 Bullets()
        {
            if (currentShot < 6)
            {
                // With RouletteOrder = {3,0,5,1,4,2}, the first call reads RouletteAmmo[3], the
                // second reads RouletteAmmo[0], and so on.
                Int32 temp = RouletteAmmo[RouletteOrder[currentShot]];
                RouletteAmmo[RouletteOrder[currentShot]] = 0;
                currentShot += 1;
                UpdateBulletHUD();
                return (temp);
            }
            else
            {
                // -1 is the "cylinder exhausted" result; an empty chamber still in order returns 0
                // instead.
                return(-1);
            }
        }

        /// <summary>
        /// Runs every physics tick. It applies the delayed card refresh, mirrors cooldowns and
        /// equipment onto the HUD (authority only, once the HUD exists), runs the two one-shot
        /// startup timers, and releases queued card missiles.
        /// </summary>
        private void FixedUpdate()
        {
            // CardDelay starts at 0, so the first refresh happens on the next tick. After that it
            // is reset to 0.3 s, so each later Draw shows its cards 0.3 s after the deal.
            if (CardUpdate)
            {
                CardDelay -= Time.fixedDeltaTime;
                if (CardDelay < 0)
                {
                    CardUpdate = false;
                    CardDelay = 0.3f;
                    UpdateCardHUD();
                }
            }
            if (TheGameHud && isAuthority)
            {
                // The same block repeats for the secondary, utility and special skills and maps
                // them to CardFills 0–2 and 3–5, CardTexts 0–2 and CardStacks 0–2. skillSlot is a
                // scratch field reused by all three.
                skillSlot = characterBody.skillLocator.GetSkill(SkillSlot.Secondary);
                if (skillSlot.stock == 0)
                {
                    // The cooldown fill is shown only when no charge is left. For example, 1.5 s
                    // remaining of a 3 s DeckSlot.Cooldown gives 0.5, and clamping keeps values
                    // outside that range inside 0..1.
                    CardFills[0].fillAmount = Mathf.Clamp(skillSlot.cooldownRemaining / DeckSlot.Cooldown, 0, 1);
                }
                else
                {
                    CardFills[0].fillAmount = 0;
                }

                // A fill of exactly 0, which happens whenever the skill has stock, hides the fade
                // overlay and clears the countdown text.
                if (CardFills[0].fillAmount == 0)
                {
                    CardFills[3].transform.localScale = Vector2.zero;
                    CardTexts[0].text = "";
                }
                else
                {
                    CardFills[3].transform.localScale = Vector2.one;
                    // Rounds up so that 0.2 s remaining still shows "1" rather than "0".
                    CardTexts[0].text = Mathf.Ceil(skillSlot.cooldownRemaining).ToString();
                }
                // A charge count is shown only for multi-charge skills that have at least one
                // charge.
                if ((skillSlot.maxStock == 1) | (skillSlot.stock == 0))
                {
                    CardStacks[0].text = "";
                }
                else
                {
                    CardStacks[0].text = skillSlot.stock.ToString();
                }


                skillSlot = characterBody.skillLocator.GetSkill(SkillSlot.Utility);
                if (skillSlot.stock == 0)
                {
                    CardFills[1].fillAmount = Mathf.Clamp(skillSlot.cooldownRemaining / DeckSlot.Cooldown, 0, 1);
                }
                else
                {
                    CardFills[1].fillAmount = 0;
                }

                if (CardFills[1].fillAmount == 0)
                {
                    CardFills[4].transform.localScale = Vector2.zero;
                    CardTexts[1].text = "";
                }
                else
                {
                    CardFills[4].transform.localScale = Vector2.one;
                    CardTexts[1].text = Mathf.Ceil(skillSlot.cooldownRemaining).ToString();
                }
                if ((skillSlot.maxStock == 1) | (skillSlot.stock == 0))
                {
                    CardStacks[1].text = "";
                }
                else
                {
                    CardStacks[1].text = skillSlot.stock.ToString();
                }


                skillSlot = characterBody.skillLocator.GetSkill(SkillSlot.Special);
                if (skillSlot.stock == 0)
                {
                    CardFills[2].fillAmount = Mathf.Clamp(skillSlot.cooldownRemaining / DeckSlot.Cooldown, 0, 1);
                }
                else
                {
                    CardFills[2].fillAmount = 0;
                }

                if (CardFills[2].fillAmount == 0)
                {
                    CardFills[5].transform.localScale = Vector2.zero;
                    CardTexts[2].text = "";
                }
                else
                {
                    CardFills[5].transform.localScale = Vector2.one;
                    CardTexts[2].text = Mathf.Ceil(skillSlot.cooldownRemaining).ToString();
                }
                if ((skillSlot.maxStock == 1) | (skillSlot.stock == 0))
                {
                    CardStacks[2].text = "";
                }
                else
                {
                    CardStacks[2].text = skillSlot.stock.ToString();
                }


                // The equipment widget shows three states: charged, with an opaque orange frame
                // and the stock count; recharging, with the frame hidden, a half dark fade and the
                // seconds left; or no equipment, with a darker 0.8 fade.
                EquipmentSlot equipSlot = characterBody.equipmentSlot;
                if (equipSlot.equipmentIndex != EquipmentIndex.None)
                {
                    // Caches the shown equipment so that the catalog lookup and tooltip rebuild
                    // happen only when the equipment actually changes, not on every tick.
                    if (equipSlot.equipmentIndex != equipIndex)
                    {
                        EquipmentDef localEquipment = EquipmentCatalog.GetEquipmentDef(equipSlot.equipmentIndex);
                        equipImage.sprite = localEquipment.pickupIconSprite;
                        CardTooltipComponent tooltip = equipImage.GetComponent<CardTooltipComponent>();
                        tooltip.tooltipName = localEquipment.nameToken;
                        tooltip.tooltipDescription = localEquipment.descriptionToken;
                        tooltip.tooltipColor = new Color(1f, 0.5f, 0);
                        tooltip.UpdateCardTooltips();
                        equipIndex = equipSlot.equipmentIndex;
                    }
                    // When charged, the cooldown text and the fill are hidden.
                    if (equipSlot.stock > 0)
                    {
                        equipStack.text = equipSlot.stock.ToString();
                        equipFrame.color = new Color(1f, 0.5f, 0, 1);
                        equipFade.color = new Color(0.2f, 0.2f, 0.2f, 0f);
                        equipCooldown.text = " ";
                        equipFill.localScale = Vector3.zero;
                    }
                    else
                    {
                        equipStack.text = " ";
                        equipFrame.color = new Color(1f, 0.5f, 0, 0);
                        equipFade.color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
                        // An infinite cooldownTimer has no meaningful countdown, so the text is
                        // blanked instead of printing infinity.
                        if (equipSlot.cooldownTimer != Mathf.Infinity)
                        {
                            equipCooldown.text = Mathf.Ceil(equipSlot.cooldownTimer).ToString();
                        }
                        else
                        {
                            equipCooldown.text = " ";
                            equipFill.localScale = Vector3.zero;
                        }
                    }
                }
                else
                {
                    // No equipment: only the frame, fade, cooldown text and fill are reset. The
                    // icon and stack text are left as they were.
                    equipCooldown.text = " ";
                    equipFill.localScale = Vector3.zero;
                    equipFrame.color = new Color(1f, 0.5f, 0, 0);
                    equipFade.color = new Color(0.2f, 0.2f, 0.2f, 0.8f);
                }
            }
            // One-shot step about 0.5 s after spawn. Inside FixedUpdate, Unity's Time.deltaTime
            // returns the fixed step, so this runs on the same clock as the HUD timer.
            if (nwDelay)
            {
                nwTime -= Time.deltaTime;
                if (nwTime < 0)
                {
                    nwDelay = false;
                    // Until this point isAuthority is false, so all HUD and missile work is
                    // skipped during the first half second.
                    isAuthority = Util.HasEffectiveAuthority(this.characterBody.networkIdentity);
                    if (Util.HasEffectiveAuthority(this.characterBody.networkIdentity))
                    {
                        // Only the authoritative owner sends this message. It goes to all clients
                        // and carries the body's master netId and a number from a fresh RNGesus.
                        new House.Networking.TheHouseNetwork
                        {
                            networkMasterID = this.characterBody.master.netId,
                            networkRandom = new RNGesus().Next(1, 999999999)
                        }.Send(R2API.Networking.NetworkDestination.Clients);
                    }
                }
            }
            // One-shot startup about 1 s after spawn. The HUD wiring below runs only on authority,
            // but the deck is shuffled and the first hand dealt on every instance.
            if (HUDelay)
            {
                HUDtime -= Time.fixedDeltaTime;
                if (HUDtime < 0)
                {
                    HUDelay = false;
                    // The widgets were built by the HUD hooks and left on TheGameRunComponent;
                    // they are copied here so the per-body code can drive them. Without a tracker
                    // the HUD stays unbound and every HUD branch is skipped.
                    if (!TheGameHud && isAuthority)
                    {
                        TheGameRunComponent tracker = TheGameRunComponent.Instance;
                        if (tracker)
                        {
                            animator = tracker.animator;
                            animator2 = tracker.animator2;
                            CardFills = tracker.CardFills;
                            CardStacks = tracker.CardStacks;
                            CardTexts = tracker.CardTexts;
                            childLocator = tracker.childLocator;
                            DiscardPile = tracker.DiscardPile;
                            DrawPile = tracker.DrawPile;
                            GFXBullet = tracker.GFXBullet;
                            GFXBullet2 = tracker.GFXBullet2;
                            GFXslot1 = tracker.GFXslot1;
                            GFXslot2 = tracker.GFXslot2;
                            GFXslot3 = tracker.GFXslot3;
                            hud = tracker.hud;
                            TheGameHud = tracker.TheGameHud;
                            CrosshairCardDisplays = tracker.CrosshairCardDisplays;
                            equipCooldown = tracker.equipCooldown;
                            equipFade = tracker.equipFade;
                            equipFill = tracker.equipFill;
                            equipFrame = tracker.equipFrame;
                            equipImage = tracker.equipImage;
                            equipStack = tracker.equipStack;
                            defualtUI = tracker.defualtUI;
                            HUDrectTransform = tracker.HUDrectTransform;
                            CrosshairTransform = tracker.CrosshairTransform;
                        // Reapplies the configured HUD size and crosshair size or visibility, then
                        // collapses the game's bottom-right cluster, which OnDestroy restores.
                        HUDrectTransform.localScale = new Vector2(1.7f, 1.7f) * Config.hudSize.Value;
                            if (!Config.crosshairCylinder.Value)
                            {
                                CrosshairTransform.localScale = Vector3.zero;
                            }
                            else
                            {
                                CrosshairTransform.localScale = new Vector3(1, 1, 1) *Config.crosshairSize.Value;
                            }
                            defualtUI.localScale = Vector2.zero;
                        }
                        
                    }
                    // Draw(true) forces a full cylinder load, so RouletteAmmo is filled before any
                    // call to Bullets.
                    Shuffle();
                    Draw(true);
                    initiate = false;
                }
            }
            // CardMissile counts missiles still to fire. One is released whenever the delay
            // reaches 0, and the delay is then reset to 0.125 s; for example, 3 queued missiles go
            // out at roughly 0, 0.125 and 0.25 s.
            if (CardMissileDelay > 0)
            {
                CardMissileDelay = Mathf.Max(CardMissileDelay - Time.fixedDeltaTime, 0);
            }
            // The counter drains on every instance, but FireCardMissile only spawns projectiles on
            // authority.
            if ((CardMissile > 0) && (CardMissileDelay == 0))
            {
                CardMissile -= 1;
                CardMissileDelay = 0.125f;
                FireCardMissile();
            }
        }

        public int CardMissile = 0;
        private float CardMissileDelay = 0;
        /// <summary>
        /// Static, so the damage multiplier is shared by every TheGame instance.
        /// </summary>
        public static float CardDamage = 1f;
        /// <summary>
        /// Spawns one card projectile from the aim origin, or from the transform if there is no
        /// input bank. It fires mostly upward with a random tilt, at body damage times CardDamage,
        /// with a force of 200 and a crit rolled from the body's crit chance.
        /// </summary>
        private void FireCardMissile()
        {
            if (isAuthority)
            {
                GameObject projectilePrefab = Projectiles.CardMissile;
                float damageCoefficient = CardDamage;
                bool isCrit = Util.CheckRoll(this.characterBody.crit, this.characterBody.master);
                Vector3 position = this.inputBank ? this.inputBank.aimOrigin : base.transform.position;
                Vector3 direction = this.inputBank ? this.inputBank.aimDirection : base.transform.forward;
                // insideUnitSphere scaled by 0.3 tilts the launch direction at most 0.3 units away
                // from straight up.
                Vector3 upRandom = Vector3.up + Random.insideUnitSphere * 0.3f;
                Vector3 allDirection = upRandom + Random.insideUnitSphere * 0;
                ProjectileManager.instance.FireProjectile(projectilePrefab, position, Util.QuaternionSafeLookRotation(allDirection), base.gameObject, this.characterBody.damage * damageCoefficient, 200f, isCrit);

            }
        }

        /// <summary>
        /// cardNameTokens and cardDescriptionTokens follow the same card-value order as CardArts:
        /// token [v - 1] belongs to card value v.
        /// </summary>
        public static string[] cardNameTokens = {            
                "VALRODOR_HOUSE_BODY_CLUBS_NAME",                                       
                "VALRODOR_HOUSE_BODY_DIAMONDS_NAME",
                "VALRODOR_HOUSE_BODY_HEARTS_NAME",
                "VALRODOR_HOUSE_BODY_SPADES_NAME",
                "VALRODOR_HOUSE_BODY_JACKPOT_NAME",
                "VALRODOR_HOUSE_BODY_52_NAME",
                "VALRODOR_HOUSE_BODY_SNAKE_NAME",
                "VALRODOR_HOUSE_BODY_BUST_NAME",
                "VALRODOR_HOUSE_BODY_SWORDS_NAME",
                "VALRODOR_HOUSE_BODY_COINS_NAME",
                "VALRODOR_HOUSE_BODY_TOWER_NAME",
                "VALRODOR_HOUSE_BODY_JOKER_NAME",
                "VALRODOR_HOUSE_BODY_JACK_NAME",
                "VALRODOR_HOUSE_BODY_QUEEN_NAME",
                "VALRODOR_HOUSE_BODY_KING_NAME",
                "VALRODOR_HOUSE_BODY_ACE_NAME",
                "VALRODOR_HOUSE_BODY_ORDER_NAME",
                "VALRODOR_HOUSE_BODY_RROULETTE_NAME",
                "VALRODOR_HOUSE_BODY_ALLIN_NAME",
                "VALRODOR_HOUSE_BODY_FORTUNE_NAME",
                "VALRODOR_HOUSE_BODY_THREEOFAKIND_NAME"
        };

        public static string[] cardDescriptionTokens = {
                "VALRODOR_HOUSE_BODY_CLUBS_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_DIAMONDS_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_HEARTS_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_SPADES_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_JACKPOT_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_52_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_SNAKE_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_BUST_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_SWORDS_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_COINS_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_TOWER_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_JOKER_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_JACK_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_QUEEN_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_KING_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_ACE_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_ORDER_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_RROULETTE_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_ALLIN_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_FORTUNE_DESCRIPTION",
                "VALRODOR_HOUSE_BODY_THREEOFAKIND_DESCRIPTION",
        };

        /// <summary>
        /// Tooltip colour per card value minus one: values 1–6 red, 7–12 purple, 13–16 grey and
        /// 17–21 green.
        /// </summary>
        public static Color[] cardColors = {   new Color(0.92f, 0.11f, 0.14f), //Red
                                new Color(0.92f, 0.11f, 0.14f), 
                                new Color(0.92f, 0.11f, 0.14f),
                                new Color(0.92f, 0.11f, 0.14f),
                                new Color(0.92f, 0.11f, 0.14f),
                                new Color(0.92f, 0.11f, 0.14f), 
                                new Color(0.66f, 0f, 1f),    //Purple
                                new Color(0.66f, 0f, 1f),
                                new Color(0.66f, 0f, 1f),
                                new Color(0.66f, 0f, 1f),
                                new Color(0.66f, 0f, 1f),
                                new Color(0.66f, 0f, 1f),
                                new Color(0.53f, 0.53f, 0.53f),   //Grey
                                new Color(0.53f, 0.53f, 0.53f), 
                                new Color(0.53f, 0.53f, 0.53f),
                                new Color(0.53f, 0.53f, 0.53f),
                                new Color(0f, 0.75f, .39f),   //Green
                                new Color(0f, 0.75f, .39f),
                                new Color(0f, 0.75f, .39f),
                                new Color(0f, 0.75f, .39f),
                                new Color(0f, 0.75f, .39f)
        };
        /// <summary>
        /// Same grouping as cardColors, except values 13–16 use white on the crosshair instead of
        /// grey.
        /// </summary>
        private static Color[] cardCrosshairColors = { new Color(0.92f, 0.11f, 0.14f), //Red
                                new Color(0.92f, 0.11f, 0.14f),
                                new Color(0.92f, 0.11f, 0.14f),
                                new Color(0.92f, 0.11f, 0.14f),
                                new Color(0.92f, 0.11f, 0.14f),
                                new Color(0.92f, 0.11f, 0.14f),
                                new Color(0.66f, 0f, 1f),    //Purple
                                new Color(0.66f, 0f, 1f),
                                new Color(0.66f, 0f, 1f),
                                new Color(0.66f, 0f, 1f),
                                new Color(0.66f, 0f, 1f),
                                new Color(0.66f, 0f, 1f),
                                new Color(1f, 1f, 1f),   //White
                                new Color(1f, 1f, 1f),
                                new Color(1f, 1f, 1f),
                                new Color(1f, 1f, 1f),
                                new Color(0f, 0.75f, .39f),   //Green
                                new Color(0f, 0.75f, .39f),
                                new Color(0f, 0.75f, .39f),
                                new Color(0f, 0.75f, .39f),
                                new Color(0f, 0.75f, .39f)
        };

        /// <summary>
        /// Pushes the current hand to the HUD: the three card sprites, the pile counts, the
        /// crosshair colours and the tooltips, each looked up by card value minus one. For example,
        /// Slot1 = 5 uses CardArts[4] and the JACKPOT tokens.
        /// </summary>
        private void UpdateCardHUD()
        {
            if (TheGameHud && isAuthority)
            {
                GFXslot1.sprite = CardArts[Slot1 - 1];
                GFXslot2.sprite = CardArts[Slot2 - 1];
                GFXslot3.sprite = CardArts[Slot3 - 1];
                // Drawn already counts the hand in view, so the remaining pile is 51 - Drawn and
                // the discard excludes the three shown cards. After the first deal (Drawn = 3)
                // this reads 48 and 0.
                DrawPile.text = (51 - Drawn).ToString();
                DiscardPile.text = (Drawn - 3).ToString();
                // The crosshair repeats each card only as a colour, in the same slot order as the
                // HUD.
                CrosshairCardDisplays[0].color = cardCrosshairColors[Slot1 - 1];
                CrosshairCardDisplays[1].color = cardCrosshairColors[Slot2 - 1];
                CrosshairCardDisplays[2].color = cardCrosshairColors[Slot3 - 1];
                CardTooltipComponent tooltip = GFXslot1.GetComponent<CardTooltipComponent>();
                tooltip.tooltipName = cardNameTokens[Slot1 - 1];
                tooltip.tooltipDescription = cardDescriptionTokens[Slot1 - 1];
                tooltip.tooltipColor = cardColors[Slot1 - 1];
                tooltip.UpdateCardTooltips();
                tooltip = GFXslot2.GetComponent<CardTooltipComponent>();
                tooltip.tooltipName = cardNameTokens[Slot2 - 1];
                tooltip.tooltipDescription = cardDescriptionTokens[Slot2 - 1];
                tooltip.tooltipColor = cardColors[Slot2 - 1];
                tooltip.UpdateCardTooltips();
                tooltip = GFXslot3.GetComponent<CardTooltipComponent>();
                tooltip.tooltipName = cardNameTokens[Slot3 - 1];
                tooltip.tooltipDescription = cardDescriptionTokens[Slot3 - 1];
                tooltip.tooltipColor = cardColors[Slot3 - 1];
                tooltip.UpdateCardTooltips();
            }
        }

        /// <summary>
        /// Draws the chambers in storage order (RouletteAmmo[0..5]), not in firing order, on both
        /// the HUD cylinder and the crosshair cylinder. It requires RouletteAmmo to be filled.
        /// </summary>
        public void UpdateBulletHUD()
        {
            if (TheGameHud && isAuthority)
            {
                for (int i = 0; i < 6; i++)
                {
                    GFXBullet[i].sprite = BulletArts[RouletteAmmo[i]];
                }
                for (int i = 0; i < 6; i++)
                {
                    GFXBullet2[i].sprite = BulletArts[RouletteAmmo[i]];
                }
            }
        }

        /// <summary>
        /// Caches the body and input components. FixedUpdate uses characterBody from the first tick
        /// on.
        /// </summary>
        private void Awake()
        {
            characterBody = base.GetComponent<CharacterBody>();
            inputBank = base.GetComponent<InputBankTest>();
        }

        private InputBankTest inputBank;
        private CharacterBody characterBody;
        private GenericSkill skillSlot;

        /// <summary>
        /// Undoes the HUD takeover from FixedUpdate: it restores the default bottom-right UI and
        /// collapses the card HUD and crosshair. Instances that never bound the HUD, such as
        /// non-authority ones, return early.
        /// </summary>
        private void OnDestroy()
        {
            if (!TheGameHud) return;
            defualtUI.localScale = Vector2.one;
            HUDrectTransform.localScale = Vector2.zero;
            CrosshairTransform.localScale = Vector2.zero;

        }

        /// <summary>
        /// Has the shape of an On.RoR2.UI.HUD.Awake hook. It builds the card-table HUD under the
        /// vanilla HUD, looks up its widgets by child name and leaves them on TheGameRunComponent
        /// for FixedUpdate.
        /// </summary>
        private void CardTableHUD(On.RoR2.UI.HUD.orig_Awake orig, HUD self)
        {
            // orig runs first, so hud.mainContainer is set up before the new HUD is parented to
            // it.
            orig(self);
            hud = self;
            if (Config.hudSimplified.Value)
            {
                TheGameHud = UnityEngine.Object.Instantiate<GameObject>(Assets.TheGameHUDSimple);
            }
            else
            {
                TheGameHud = UnityEngine.Object.Instantiate<GameObject>(Assets.TheGameHUD);
            }
            TheGameHud.transform.SetParent(hud.mainContainer.transform);
            RectTransform rectTransform = TheGameHud.GetComponent<RectTransform>();
            // Anchors at the bottom-right corner. The configured position is then an offset from
            // that corner, and the scale is 1.7 times the configured HUD size.
            rectTransform.anchorMin = new Vector2(1f, 0f);
            rectTransform.anchorMax = new Vector2(1f, 0f);
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.localScale = new Vector2(1.7f, 1.7f) * Config.hudSize.Value;
            rectTransform.anchoredPosition = Config.hudPosition.Value;
            childLocator = TheGameHud.GetComponent<ChildLocator>();
            GFXslot1 = childLocator.FindChild("CardSlot1").GetComponent<Image>();
            GFXslot2 = childLocator.FindChild("CardSlot2").GetComponent<Image>();
            GFXslot3 = childLocator.FindChild("CardSlot3").GetComponent<Image>();
            DrawPile = childLocator.FindChild("Draw").GetComponent<Text>();
            DiscardPile = childLocator.FindChild("Discard").GetComponent<Text>();
            animator = TheGameHud.GetComponent<Animator>();
            GFXBullet = new Image[6]
            {
                childLocator.FindChild("Round1").GetComponent<Image>(),
                childLocator.FindChild("Round2").GetComponent<Image>(),
                childLocator.FindChild("Round3").GetComponent<Image>(),
                childLocator.FindChild("Round4").GetComponent<Image>(),
                childLocator.FindChild("Round5").GetComponent<Image>(),
                childLocator.FindChild("Round6").GetComponent<Image>()
            };
            // Indices 0–2 are the cooldown sprite fills and 3–5 the matching fade overlays.
            // FixedUpdate pairs slot n with n + 3.
            CardFills = new Image[]
            {
                //Sprite Fills
                childLocator.FindChild("CardFill1").GetComponent<Image>(), //[0]
                childLocator.FindChild("CardFill2").GetComponent<Image>(), //[1]
                childLocator.FindChild("CardFill3").GetComponent<Image>(), //[2]
                //White Fills
                childLocator.FindChild("CardFade1").GetComponent<Image>(), //[3]
                childLocator.FindChild("CardFade2").GetComponent<Image>(), //[4]
                childLocator.FindChild("CardFade3").GetComponent<Image>()  //[5]
            };
            CardTexts = new Text[3]
            {
                childLocator.FindChild("CardText1").GetComponent<Text>(),
                childLocator.FindChild("CardText2").GetComponent<Text>(),
                childLocator.FindChild("CardText3").GetComponent<Text>()
            };
            CardStacks = new Text[3]
            {
                childLocator.FindChild("CardStack1").GetComponent<Text>(),
                childLocator.FindChild("CardStack2").GetComponent<Text>(),
                childLocator.FindChild("CardStack3").GetComponent<Text>()
            };
            equipImage = childLocator.FindChild("Equipment").GetComponent<Image>();
            equipFrame = childLocator.FindChild("EquipFrame").GetComponent<Image>();
            equipFade = childLocator.FindChild("EquipFade").GetComponent<Image>();
            equipStack = childLocator.FindChild("EquipStacks").GetComponent<Text>();
            equipCooldown = childLocator.FindChild("EquipCooldownText").GetComponent<Text>();
            equipFill= childLocator.FindChild("EquipFill").GetComponent<Transform>();
            // The HUD's own cylinder is either collapsed or shown at a fixed 3×3 scale; unlike the
            // crosshair cylinder, it ignores the size setting.
            if (!Config.hudCylinder.Value)
            {
                childLocator.FindChild("Cylinder").localScale = Vector3.zero;
            }
            else
            {
                childLocator.FindChild("Cylinder").localScale = new Vector3(3,3,1);
            }
            // UI hide crap
            Transform bottomRightCluster = hud.mainContainer.transform.Find("MainUIArea");
            // Walks MainUIArea/SpringCanvas/BottomRightCluster. The result is stored as defualtUI,
            // which FixedUpdate collapses and OnDestroy restores.
            bottomRightCluster = bottomRightCluster.Find("SpringCanvas");
            bottomRightCluster = bottomRightCluster.Find("BottomRightCluster");

            // UpdateCardHUD and the equipment block fetch CardTooltipComponent from these images,
            // so the components must be added here.
            GFXslot1.gameObject.AddComponent<CardTooltipComponent>();
            GFXslot2.gameObject.AddComponent<CardTooltipComponent>();
            GFXslot3.gameObject.AddComponent<CardTooltipComponent>();
            equipImage.gameObject.AddComponent<CardTooltipComponent>();

            // The tracker lives on the Run object and is created by whichever HUD method runs
            // first. Both methods write childLocator and hud to it, so the later call's values
            // stay.
            TheGameRunComponent tracker = TheGameRunComponent.Instance;
            if (!tracker)
            {
                tracker = Run.instance.gameObject.AddComponent<TheGameRunComponent>();
            }
                tracker.animator = animator;
                tracker.CardFills = CardFills;
                tracker.CardStacks = CardStacks;
                tracker.CardTexts = CardTexts;
                tracker.childLocator = childLocator;
                tracker.DiscardPile = DiscardPile;
                tracker.DrawPile = DrawPile;
                tracker.GFXBullet = GFXBullet;
                tracker.GFXslot1 = GFXslot1;
                tracker.GFXslot2 = GFXslot2;
                tracker.GFXslot3 = GFXslot3;
                tracker.hud = hud;
                tracker.TheGameHud = TheGameHud;
                tracker.defualtUI = bottomRightCluster;
                tracker.HUDrectTransform = rectTransform;
                tracker.equipImage = equipImage;
                tracker.equipFrame = equipFrame;
                tracker.equipFade = equipFade;
                tracker.equipStack = equipStack;
                tracker.equipCooldown = equipCooldown;
                tracker.equipFill = equipFill;
        }

        /// <summary>
        /// Same hook shape as CardTableHUD. It builds the centred crosshair cylinder, collects its
        /// six round images and three card colour displays, and passes them, along with the
        /// crosshair's Cylinder transform, to the tracker.
        /// </summary>
        private void CylinderHUD(On.RoR2.UI.HUD.orig_Awake orig, HUD self)
        {
            orig(self);
            hud = self;
            if (Config.crosshairSimplified.Value)
            {
                TheGameCrosshair = UnityEngine.Object.Instantiate<GameObject>(Assets.TheGameCrosshairSimple);
            }
            else
            {
                TheGameCrosshair = UnityEngine.Object.Instantiate<GameObject>(Assets.TheGameCrosshair);
            }
            TheGameCrosshair.transform.SetParent(hud.mainContainer.transform);
            RectTransform rectTransform = TheGameCrosshair.GetComponent<RectTransform>();
            // Anchored at screen centre, so the configured crosshair position is an offset from
            // the middle of the screen.
            rectTransform.anchorMin = new Vector2(.5f, .5f);
            rectTransform.anchorMax = new Vector2(.5f, .5f);
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.anchoredPosition = Config.crosshairPosition.Value;
            childLocator = TheGameCrosshair.GetComponent<ChildLocator>();
            animator2 = TheGameCrosshair.GetComponent<Animator>();

            GFXBullet2 = new Image[6]
            {
                childLocator.FindChild("Round1").GetComponent<Image>(),
                childLocator.FindChild("Round2").GetComponent<Image>(),
                childLocator.FindChild("Round3").GetComponent<Image>(),
                childLocator.FindChild("Round4").GetComponent<Image>(),
                childLocator.FindChild("Round5").GetComponent<Image>(),
                childLocator.FindChild("Round6").GetComponent<Image>()
            };

            CrosshairCardDisplays = new Image[3]
            {
                childLocator.FindChild("CardDisplay1").GetComponent<Image>(),
                childLocator.FindChild("CardDisplay2").GetComponent<Image>(),
                childLocator.FindChild("CardDisplay3").GetComponent<Image>()
            };
            // Crosshair cylinder visibility and size come from config. FixedUpdate applies the
            // same rule again to CrosshairTransform once it binds the HUD.
            if (!Config.crosshairCylinder.Value)
            {
                childLocator.FindChild("Cylinder").localScale = Vector3.zero;
            }
            else
            {
                childLocator.FindChild("Cylinder").localScale = new Vector3(1, 1, 1)*Config.crosshairSize.Value;
            }

            TheGameRunComponent tracker = TheGameRunComponent.Instance;
            if (!tracker)
            {
                tracker = Run.instance.gameObject.AddComponent<TheGameRunComponent>();
            }
                tracker.animator2 = animator2;
                tracker.childLocator = childLocator;
                tracker.GFXBullet2 = GFXBullet2;
                tracker.hud = hud;
                tracker.CrosshairCardDisplays = CrosshairCardDisplays;
                // This is the transform that FixedUpdate rescales and OnDestroy collapses.
                tracker.CrosshairTransform = childLocator.FindChild("Cylinder");

        }
    }
}
