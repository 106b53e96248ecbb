/*
 * Runs one card from a deck-based skill. When the skill fires, the card held in the matching slot
 * of the body's TheGame component is resolved, and its effect changes money, health, the roulette
 * ammo arrays, spawned enemies or item drops. FixedUpdate drives the timeline in a fixed order
 * each tick: the pending Russian Roulette shots, a short forward hop for a body that entered
 * airborne, a single Fire call once fireTime is reached, and at duration the All In payout
 * followed by a return to the main state. CardEffect resolves the card during the Fire tick and
 * can lengthen duration or set the roulette and All In fields. FixedUpdate reads those fields on
 * later ticks, so the timeline depends on which card was played. Nested card effects pass Drawable
 * false, so only the outermost card draws a replacement.
 */
using System;
using System.Linq;
using RoR2;
using HouseMod2.Modules;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using EntityStates;
using UnityEngine.Networking;

namespace HouseMod2.SkillStates
{
    public class DeckSlot : BaseSkillState
    {
        /// <summary>
        /// Horizontal hop speed, recomputed on every tick of the hop window by
        /// RecalculateRollSpeed.
        /// </summary>
        private float rollSpeed;
        /// <summary>
        /// Unit direction of the hop. It is assigned only on the authority in OnEnter; elsewhere it
        /// keeps its default zero vector.
        /// </summary>
        private Vector3 forwardDirection;
        /// <summary>
        /// Position at the previous hop tick. The hop uses the direction of the body's actual
        /// displacement since then, not its speed.
        /// </summary>
        private Vector3 previousPosition;
        /// <summary>
        /// Grounded state captured at entry. The hop runs only if the body was airborne at entry
        /// and is still airborne on the current tick.
        /// </summary>
        private bool isGrounded;

        /// <summary>
        /// End of the hop window in seconds of fixedAge. The window opens at fireTime (0.35), so
        /// the hop lasts about 0.1 s.
        /// </summary>
        public static float rollDuration = 0.45f;
        /// <summary>
        /// Start value of the speed lerp in RecalculateRollSpeed, reached at fixedAge 0. In
        /// practice the lerp starts partway down because the window opens at 0.35 s.
        /// </summary>
        public static float initialSpeedCoefficient = 7.5f;
        public static float finalSpeedCoefficient = 4f;

        public static float Cooldown = 8f;

        /// <summary>
        /// Set by the All In card and consumed once when fixedAge reaches duration. OnEnter clears
        /// it so a payout never carries over from an earlier activation.
        /// </summary>
        private bool allInActivate = false;
        /// <summary>
        /// Money the master held when All In was played. It is compared against a difficulty-scaled
        /// cost of 500 to set the payout odds.
        /// </summary>
        private float allInGoldSpent;
        /// <summary>
        /// Roll from the card's RNG, compared against percentages of goldValue to pick the payout
        /// tier.
        /// </summary>
        private float allInRoll;

        /// <summary>
        /// Turns on the two delayed shot checks in FixedUpdate. Only the Russian Roulette card sets
        /// it.
        /// </summary>
        private bool RRoullete = false;
        /// <summary>
        /// Fired flags for the two shots. Each shot resolves on the first tick at or after its time
        /// and then never again.
        /// </summary>
        private bool RRoullete1s = false;
        private bool RRoullete2s = false;
        /// <summary>
        /// Shot times in seconds of fixedAge. The Russian Roulette card overwrites these defaults
        /// with 1.5 and 2.8.
        /// </summary>
        private float RRoullete1t = 5f;
        private float RRoullete2t = 5f;
        /// <summary>
        /// Final luck-adjusted roll. The first shot is lethal to the player on 1, and the second
        /// shot is the win on 6.
        /// </summary>
        private int RRouletteResult = 5;

        /// <summary>
        /// End time of the state. OnEnter sets it to 1, and the Russian Roulette card extends it to
        /// 3.3 so both shots land before the state exits.
        /// </summary>
        private float duration;
        private float fireTime;
        private bool hasFired;
        private Animator animator;

        /// <summary>
        /// Child transform name passed to SimpleMuzzleFlash for both roulette shots.
        /// </summary>
        private string muzzleString;

        /// <summary>
        /// Most recently spawned card effect. Each spawn schedules its own Destroy, so overwriting
        /// this reference leaves no effect alive forever.
        /// </summary>
        private GameObject particle;

        /// <summary>
        /// Sets the timeline (1 s total, fire at 0.35 s), extends the aim timer, and records the
        /// grounded state and position the hop relies on.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();

            this.duration = 1f;
            this.fireTime = 0.35f;
            base.characterBody.SetAimTimer(2f);
            animator = base.GetModelAnimator();
            this.muzzleString = "Muzzle";
            
            // The gesture is scaled to the initial 1 s duration. Russian Roulette plays a separate
            // animation with its own length.
            base.PlayAnimation("Gesture, Override", "ThrowBomb", "ThrowBomb.playbackRate", duration);

            allInActivate = false;

            // This grounded value is read only once here. A body that starts grounded never hops
            // during this state, even if it leaves the ground later.
            isGrounded = base.characterMotor.isGrounded;
            previousPosition = base.transform.position;

            // Movement input is local to the authority, so only the authority resolves the hop
            // direction.
            if (base.isAuthority)
            {
                if (base.inputBank && base.characterDirection)
                {
                    // With no movement input the body hops toward where it faces; otherwise it
                    // hops along the input. Normalizing keeps the later projection a pure speed.
                    forwardDirection = ((base.inputBank.moveVector == Vector3.zero) ? base.characterDirection.forward : base.inputBank.moveVector).normalized;
                }
            }
        }

        /// <summary>
        /// The order matters. Roulette checks run before Fire, so a roulette set up during the Fire
        /// tick is first checked on the next tick. The end check runs last, so a duration change
        /// made by CardEffect is already in effect that same tick.
        /// </summary>
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (RRoullete)
            {
                if (!RRoullete1s)
                {
                    // With the card's timing this resolves at 1.5 s, whether or not the second
                    // shot has fired.
                    if (base.fixedAge >= RRoullete1t)
                    {
                        RRoullete1s = true;
                        // On a result of 1 the body kills itself, naming itself as the source. Any
                        // other result only posts a sound.
                        if (RRouletteResult == 1)
                        {
                            AkSoundEngine.PostEvent(1094238687, base.characterBody.gameObject);
                            RoR2.EffectManager.SimpleMuzzleFlash(EntityStates.Commando.CommandoWeapon.FirePistol2.muzzleEffectPrefab, base.gameObject, muzzleString, false);
                            base.healthComponent.Suicide(base.gameObject);
                        }
                        else
                        {
                            AkSoundEngine.PostEvent(1305555006, base.characterBody.gameObject);
                        }
                    }
                }
                // Checked independently of the first shot, at 2.8 s with the card's timing.
                if (!RRoullete2s)
                {
                    if (base.fixedAge >= RRoullete2t)
                    {
                        RRoullete2s = true;
                        // On a result of 6 the player wins. An explosion effect is spawned at the
                        // body, a random tier-3 item drops, and every body on another team is
                        // killed.
                        if (RRouletteResult == 6)
                        {
                            AkSoundEngine.PostEvent(3067814733, base.characterBody.gameObject);
                            RoR2.EffectManager.SimpleMuzzleFlash(EntityStates.Commando.CommandoWeapon.FirePistol2.muzzleEffectPrefab, base.gameObject, muzzleString, false);
                            this.particle = UnityEngine.Object.Instantiate<GameObject>(HouseMod2.Modules.Assets.GFXcardRussianRouletteExplosion);
                            this.particle.transform.position = base.transform.position;
                            // The explosion effect lives 15 s, longer than the 3 s card effects.
                            UnityEngine.Object.Destroy(this.particle, 15f);

                            // Converts every tier-3 item index into a pickup index.
                            // NextElementUniform then picks one with equal weight using the run's
                            // treasure RNG.
                            List<PickupIndex> pickupList = new List<PickupIndex>();
                            List<RoR2.ItemIndex> tier3List = RoR2.ItemCatalog.tier3ItemList;
                            foreach (RoR2.ItemIndex item in tier3List)
                            {
                                pickupList.Add(PickupCatalog.FindPickupIndex(item));
                            }
                            // The droplet starts 1.5 units above the body and is launched up and
                            // along the body's forward direction.
                            PickupDropletController.CreatePickupDroplet(RoR2.Run.instance.treasureRng.NextElementUniform<PickupIndex>(pickupList), base.characterBody.transform.position + Vector3.up * 1.5f, Vector3.up * 2f + base.characterBody.transform.forward * 2f);

                            // Every team, including the caster's own, which the check below skips.
                            TeamIndex[] teams = new TeamIndex[] { TeamIndex.Void, TeamIndex.Lunar, TeamIndex.Monster, TeamIndex.Neutral, TeamIndex.None, TeamIndex.Player };

                            foreach (TeamIndex teamIndex in teams)
                            {
                                if (teamIndex != base.teamComponent.teamIndex)
                                {
                                    ReadOnlyCollection<TeamComponent> teamMembers = TeamComponent.GetTeamMembers(teamIndex);
                                    foreach (TeamComponent teamComponent in teamMembers)
                                    {
                                        CharacterBody characterBody = teamComponent.gameObject.GetComponent<RoR2.CharacterBody>();
                                        // Also compares the team read back through the body's
                                        // health component, so a body whose team differs from the
                                        // list entry is still spared if it matches the caster.
                                        if (characterBody.healthComponent.body.teamComponent.teamIndex != base.teamComponent.teamIndex)
                                        {
                                            characterBody.healthComponent.Suicide(base.gameObject);
                                        }
                                    } 
                                }
                            }

                        }
                        else
                        {
                            AkSoundEngine.PostEvent(1305555006, base.characterBody.gameObject);
                        }
                    }
                }
            }

            // bhop & turn
            if (!this.isGrounded && !base.characterMotor.isGrounded)
            {
                // The window runs strictly between 0.35 s and 0.45 s of fixedAge.
                if (base.fixedAge < rollDuration && base.fixedAge > fireTime)
                {
                    this.RecalculateRollSpeed();

                    if (base.characterDirection) base.characterDirection.forward = this.forwardDirection;
                    // Field of view eases from the dodge FOV toward 60 as fixedAge approaches
                    // rollDuration. OnExit clears the override.
                    if (base.cameraTargetParams) base.cameraTargetParams.fovOverride = Mathf.Lerp(Roll.dodgeFOV, 60f, base.fixedAge / rollDuration);

                    // Only the direction of recent movement is used. Its speed comes from
                    // rollSpeed.
                    Vector3 calculatedVelocity = (base.transform.position - previousPosition).normalized;
                    // Zero displacement (for example, blocked by a wall) has no direction, so
                    // velocity is left untouched on that tick.
                    if (base.characterMotor && base.characterDirection && calculatedVelocity != Vector3.zero)
                    {
                        Vector3 hopVelocity = calculatedVelocity * rollSpeed;
                        // Projects the movement onto the hop direction and clamps at 0. Moving
                        // backward gives no horizontal push, and sideways motion is removed. For
                        // example, pure sideways displacement gives a dot of 0 and leaves only the
                        // 6.5 vertical component.
                        float forwardSpeed = Mathf.Max(Vector3.Dot(hopVelocity, this.forwardDirection), 0f);
                        hopVelocity = this.forwardDirection * forwardSpeed;
                        hopVelocity.y = 6.5f;

                        base.characterMotor.velocity = hopVelocity;
                    }
                    // Updated only inside the window. On the first window tick the displacement is
                    // measured from the OnEnter position, covering the first 0.35 s.
                    previousPosition = base.transform.position;
                }
            }

            // Called on every tick from fireTime onward. Fire's hasFired guard makes the card
            // resolve exactly once.
            if (base.fixedAge >= fireTime)
            {
                Fire();
            }

            // Usually 1 s, or 3.3 s after Russian Roulette.
            if (base.fixedAge >= duration)
            {
                // Pays out the All In stake once; clearing the flag first prevents a second
                // payout.
                if (allInActivate)
                {
                    allInActivate = false;
                    // Percent of a difficulty-scaled 500 cost that was staked, clamped to 0–100.
                    // For example, staking 250 against a scaled cost of 500 gives 50. The tier
                    // cutoffs then become rolls below 7.5, 20 and 37.5. At 100 or more they are
                    // 15, 40 and 75.
                    float goldValue = Mathf.Clamp(((allInGoldSpent / RoR2.Run.instance.GetDifficultyScaledCost(500)) * 100), 0f, 100f);
                    // Money is zeroed again here, so gold gained between playing the card and the
                    // payout is also lost.
                    base.characterBody.master.money = 0;
                    bool GiveRoll = true;
                    List<PickupIndex> pickupList = new List<PickupIndex>();
                    List<RoR2.ItemIndex> tierList = new List<RoR2.ItemIndex>();
                    // Tiers are checked from best to worst. With goldValue 50, a roll of 10 misses
                    // the 7.5 cutoff and lands in tier 2.
                    if (allInRoll < goldValue * 0.15f)
                    {
                        tierList = RoR2.ItemCatalog.tier3ItemList;
                        AkSoundEngine.PostEvent(3293647467, base.characterBody.gameObject);
                    }
                    else if (allInRoll < goldValue * 0.4f)
                    {
                        tierList = RoR2.ItemCatalog.tier2ItemList;
                        AkSoundEngine.PostEvent(3293647467, base.characterBody.gameObject);
                    }
                    else if (allInRoll < goldValue * 0.75f)
                    {
                        tierList = RoR2.ItemCatalog.tier1ItemList;
                        AkSoundEngine.PostEvent(3293647467, base.characterBody.gameObject);
                    }
                    else
                    {
                        // A losing roll fills the list with a single None entry, but GiveRoll
                        // false stops any droplet from being created.
                        tierList = new List<RoR2.ItemIndex>() { ItemIndex.None };
                        AkSoundEngine.PostEvent(3293647464, base.characterBody.gameObject);
                        GiveRoll = false;
                    }
                    foreach (RoR2.ItemIndex item in tierList)
                    {
                        pickupList.Add(PickupCatalog.FindPickupIndex(item));
                    }
                    if (GiveRoll)
                    {
                        PickupDropletController.CreatePickupDroplet(RoR2.Run.instance.treasureRng.NextElementUniform<PickupIndex>(pickupList), base.characterBody.transform.position + Vector3.up * 1.5f, Vector3.up * 2f + base.characterBody.transform.forward * 2f);
                    }
                }

                // Returns to the main state once the (possibly extended) duration has passed.
                outer.SetNextStateToMain();
                return;
            }
        }

        /// <summary>
        /// Speed is 7.5 times a linear blend from 7.5 down to 4 over rollDuration. At fixedAge
        /// 0.35: t ≈ 0.778, blend ≈ 4.78, speed ≈ 35.8. At 0.45 the speed would be 30.
        /// </summary>
        private void RecalculateRollSpeed()
        {
            this.rollSpeed = 7.5f * Mathf.Lerp(initialSpeedCoefficient, finalSpeedCoefficient, base.fixedAge / rollDuration);

        }

        public override void OnExit()
        {
            // The hop writes fovOverride on every tick. Writing -1 here stops that value from
            // persisting after the state ends.
            if (base.cameraTargetParams) base.cameraTargetParams.fovOverride = -1f;
            base.OnExit();
        }

        /// <summary>
        /// Resolves the card once and then sets hasFired, so later ticks are no-ops.
        /// </summary>
        private void Fire()
        {
            if (!hasFired)
            {
                // The jump animation is played only when the card is fired in mid-air.
                if (!base.characterMotor.isGrounded)
                {
                    base.PlayAnimation("Body", "Jump", "", this.duration);
                }

                hasFired = true;
                TheGame theGame = base.GetComponent<TheGame>();
                int CardGive = 0;
                // The skill slot that activated this state picks which of the three hand slots is
                // played. Any other slot leaves CardGive at 0, which hits CardEffect's default
                // case and redraws the hand.
                switch (base.GetComponent<SkillLocator>().FindSkillSlot(base.activatorSkillSlot))
                {
                    case SkillSlot.Secondary:
                        CardGive = theGame.Slot1;
                        break;
                    case SkillSlot.Utility:
                        CardGive = theGame.Slot2;
                        break;
                    case SkillSlot.Special:
                        CardGive = theGame.Slot3;
                        break;
                }
                // Drawable true lets this top-level card draw its replacement.
                CardEffect(CardGive, theGame, true);
            }
        }

        /// <summary>
        /// Applies a card by ID. Drawable decides whether a replacement is drawn. Nested calls from
        /// Joker and Three of a Kind pass false, so only one draw happens per played card. Every
        /// branch shares theGame's RNG, so nested rolls consume the same sequence.
        /// </summary>
        private void CardEffect(int ID, TheGame theGame, bool Drawable)
        {
            SkillStates.House.RNGesus random = theGame.random;

            switch (ID)
            {
                // Unknown IDs, including 0 from an unmapped skill slot, post a chat message and
                // draw when allowed.
                default:
                    RoR2.Chat.AddMessage("Card Error, drawing new hand");
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    break;
                case 1: //Clubs
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(1341686220, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardClubs, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // RouletteOrder maps turn order to ammo positions. The first two chambers in
                    // the current order get ammo type 4.
                    theGame.RouletteAmmo[theGame.RouletteOrder[0]] = 4;
                    theGame.RouletteAmmo[theGame.RouletteOrder[1]] = 4;
                    theGame.UpdateBulletHUD();
                    break;
                case 2: //Diamonds
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(320863966, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardDiamonds, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // The money gained scales with the run's difficulty through the same cost
                    // curve used for purchases.
                    base.characterBody.master.GiveMoney((uint)RoR2.Run.instance.GetDifficultyScaledCost(15));
                    break;
                case 3: //Hearts
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(1322570982, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardHearts, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    base.healthComponent.Heal(base.healthComponent.fullHealth * 0.5f, default(RoR2.ProcChainMask), true);
                    break;
                case 4: //Spades
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(853025223, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardSpades, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);

                    // Only the first three positions are rerolled, by raw index rather than
                    // through RouletteOrder, each with random.Next(2, 5).
                    theGame.RouletteAmmo[0] = random.Next(2, 5);
                    theGame.RouletteAmmo[1] = random.Next(2, 5);
                    theGame.RouletteAmmo[2] = random.Next(2, 5);
                    theGame.UpdateBulletHUD();
                    break;
                case 5: //Jackpot
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    // Luck adds extra rolls: ceil(|luck|) rerolls, keeping the higher roll for
                    // positive luck and the lower for negative. For example, luck 1.5 gives 2
                    // rerolls, and luck 0 gives none.
                    int luckCount = Mathf.CeilToInt(Mathf.Abs(base.characterBody.master.luck));
                    int roll = random.Next(1, 6);
                    for (int i = 0; i < luckCount; i++)
                    {
                        int newRoll = random.Next(1, 6);
                        roll = base.characterBody.master.luck > 0f ? Mathf.Max(roll, newRoll) : Mathf.Min(roll, newRoll);
                    }
                    // The roll is matched against five outcomes, each a stronger version of a
                    // basic suit, with 5 giving the combined Lucky reward.
                    switch (roll)
                    {
                        case 1: //Clubs Jackpot
                            AkSoundEngine.PostEvent(1341686220, base.characterBody.gameObject);
                            particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardJackpotC, base.characterBody.transform);
                            UnityEngine.Object.Destroy(particle, 3f);
                            theGame.RouletteAmmo[theGame.RouletteOrder[0]] = 4;
                            theGame.RouletteAmmo[theGame.RouletteOrder[1]] = 4;
                            theGame.UpdateBulletHUD();
                            break;
                        case 2: //Diamonds Jackpot
                            AkSoundEngine.PostEvent(320863966, base.characterBody.gameObject);
                            particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardJackpotD, base.characterBody.transform);
                            UnityEngine.Object.Destroy(particle, 3f);
                            // Unlike the Diamonds card, this gives money to the whole team, with a
                            // larger scaled amount.
                            RoR2.TeamManager.instance.GiveTeamMoney(base.GetTeam(), (uint)RoR2.Run.instance.GetDifficultyScaledCost(30));
                            break;
                        case 3: //Hearts Jackpot
                            AkSoundEngine.PostEvent(1322570982, base.characterBody.gameObject);
                            particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardJackpotH, base.characterBody.transform);
                            UnityEngine.Object.Destroy(particle, 3f);
                            base.healthComponent.Heal(base.healthComponent.fullHealth * 0.5f, default(RoR2.ProcChainMask), true);
                            break;
                        case 4: //Spades Jackpot 
                            AkSoundEngine.PostEvent(853025223, base.characterBody.gameObject);
                            particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardJackpotS, base.characterBody.transform);
                            UnityEngine.Object.Destroy(particle, 3f);

                            theGame.RouletteAmmo[0] = random.Next(2, 5);
                            theGame.RouletteAmmo[1] = random.Next(2, 5);
                            theGame.RouletteAmmo[2] = random.Next(2, 5);
                            theGame.UpdateBulletHUD();
                            break;
                        case 5: //Lucky
                            AkSoundEngine.PostEvent(1667819193, base.characterBody.gameObject);
                            particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardJackpot7, base.characterBody.transform);
                            // The timed buff is added only on the server. The money, heal and ammo
                            // changes below run on every peer that runs this state.
                            if (NetworkServer.active)
                            {
                                base.characterBody.AddTimedBuff(HouseMod2.Modules.Buffs.Lucky7buff, 5f);
                            }
                            UnityEngine.Object.Destroy(particle, 3f);
                            RoR2.TeamManager.instance.GiveTeamMoney(base.GetTeam(), (uint)RoR2.Run.instance.GetDifficultyScaledCost(50));
                            base.healthComponent.Heal(base.healthComponent.fullHealth * 0.5f, default(RoR2.ProcChainMask), true);
                            // All six chambers are rerolled first. Then the first two chambers in
                            // turn order are forced to 4, so those two always end at 4.
                            theGame.RouletteAmmo[0] = random.Next(2, 5);
                            theGame.RouletteAmmo[1] = random.Next(2, 5);
                            theGame.RouletteAmmo[2] = random.Next(2, 5);
                            theGame.RouletteAmmo[3] = random.Next(2, 5);
                            theGame.RouletteAmmo[4] = random.Next(2, 5);
                            theGame.RouletteAmmo[5] = random.Next(2, 5);
                            theGame.RouletteAmmo[theGame.RouletteOrder[0]] = 4;
                            theGame.RouletteAmmo[theGame.RouletteOrder[1]] = 4;
                            theGame.UpdateBulletHUD();
                            break;
                    }
                    break;
                case 6: //52
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcard52, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Adds the cards left in the deck to CardMissile. For example, with 10 drawn
                    // this adds 41. The deck is then shuffled before the replacement is drawn, so
                    // the new card comes from the fresh deck.
                    theGame.CardMissile += 51 - theGame.Drawn;
                    theGame.Shuffle();
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    break;
                case 7: //Snake Eyes
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(290486344, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardSnakeEyes, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Chambers 0 and 1 are set by raw index, ignoring RouletteOrder.
                    theGame.RouletteAmmo[0] = 6;
                    theGame.RouletteAmmo[1] = 6;
                    theGame.UpdateBulletHUD();
                    break;
                case 8: //Bust
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(1927534320, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardBust, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                        // Deals 90% of combined health and shield as armor-bypassing self-damage
                        // with no proc coefficient. It can drop the body low but does not remove
                        // the whole pool from full.
                        DamageInfo damageInfo = new DamageInfo();
                        damageInfo.attacker = base.gameObject;
                        damageInfo.crit = false;
                        damageInfo.damage = base.healthComponent.fullCombinedHealth * 0.9f;
                        damageInfo.damageColorIndex = DamageColorIndex.WeakPoint;
                        damageInfo.damageType = DamageType.BypassArmor;
                        damageInfo.procCoefficient = 0f;
                        damageInfo.position = base.transform.position;
                        base.healthComponent.TakeDamage(damageInfo);
                    break;
                case 9: //Swords
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardSwords, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Uses the first combat director in the scene. The chat message is posted only
                    // when none exists.
                    CombatDirector combatDirector = CombatDirector.instancesList.FirstOrDefault();
                    if (combatDirector == null)
                    {
                        Chat.AddMessage("bruh");
                    }
                        else if (NetworkServer.active)
                        {
                            // The shrine budget scales with the stage's entry difficulty. For
                            // example, a coefficient of 2 gives 80 × 2 × 1.5 = 240 credits, used
                            // both to choose the monster card and to activate the shrine.
                            DirectorCard spawnCard = combatDirector.SelectMonsterCardForCombatShrine(80f * Stage.instance.entryDifficultyCoefficient * 1.50f);
                            if (spawnCard == null)
                            {
                                Debug.Log("Could not find appropriate spawn card for Combat Shrine");
                            }
                            combatDirector.CombatShrineActivation(base.GetComponent<RoR2.Interactor>(), 80f * Stage.instance.entryDifficultyCoefficient * 1.50f, spawnCard);
                            // The shrine-use effect is spawned with networking enabled so all
                            // clients see the red burst.
                            EffectManager.SpawnEffect(Resources.Load<GameObject>("Prefabs/Effects/ShrineUseEffect"), new EffectData
                            {
                                origin = base.transform.position,
                                rotation = Quaternion.identity,
                                scale = 1f,
                                color = Color.red
                            }, true);
                        }
                    break;
                case 10: //Coins
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(3929546696, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardCoins, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Integer division on the held money rounds the loss down. For example, 7 gold
                    // loses 3 and keeps 4.
                    base.characterBody.master.money -= base.characterBody.master.money / 2;
                    break;
                case 11: //Tower
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(2148546685, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardTower, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Picks one of five outcomes without luck adjustment.
                    int towerRoll = random.Next(1, 6);
                    switch (towerRoll)
                    {
                        case 1:
                            GameObject detonateObject1 = new GameObject();
                            detonateObject1.transform.position = base.transform.position;
                            // Adds a StageDetonate component to a new object at the player's
                            // position, naming this body as its activator. Case 5 also sets a
                            // detonation time of 5 minutes.
                            var detonate1 = detonateObject1.AddComponent<House.StageDetonate>();
                            detonate1.activator = base.characterBody;
                            break;
                        case 2:
                                // Spawns an enemy master from the catalog at the player's
                                // position, creates its body, and stacks items and an elite
                                // equipment onto its inventory.
                                GameObject masterPrefab2 = RoR2.MasterCatalog.FindMasterPrefab("ElectricWormMaster");
                                GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(masterPrefab2, base.transform.position, Quaternion.identity);
                                CharacterMaster master2 = gameObject2.GetComponent<CharacterMaster>();
                                NetworkServer.Spawn(gameObject2);
                                master2.SpawnBody(base.transform.position, Quaternion.identity);
                                master2.inventory.SetEquipmentIndex(RoR2Content.Equipment.AffixPoison.equipmentIndex);
                                master2.inventory.GiveItem(RoR2Content.Items.InvadingDoppelganger, 1);
                                master2.inventory.GiveItem(RoR2Content.Items.CutHp, 5);
                                master2.inventory.GiveItem(RoR2Content.Items.BoostDamage, 30);
                            break;
                        case 3:
                                GameObject masterPrefab3 = RoR2.MasterCatalog.FindMasterPrefab("BrotherHurtMaster");
                                GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(masterPrefab3, base.transform.position, Quaternion.identity);
                                CharacterMaster master3 = gameObject3.GetComponent<CharacterMaster>();
                                NetworkServer.Spawn(gameObject3);
                                master3.SpawnBody(base.transform.position, Quaternion.identity);
                                master3.inventory.GiveItem(RoR2Content.Items.InvadingDoppelganger, 1);
                                master3.inventory.GiveItem(RoR2Content.Items.CutHp, 3);
                            break;
                        case 4:
                            RoR2.Chat.AddMessage("<style=cArtifact>HA</style><style=cDeath>HA</style><style=cArtifact>HA</style><style=cDeath>HA</style><style=cArtifact>HA</style><style=cDeath>HA</style><style=cArtifact>HA</style><style=cDeath>HA</style><style=cArtifact>HA</style><style=cDeath>HA</style><style=cArtifact>HA</style><style=cDeath>HA</style><style=cArtifact>HA</style><style=cDeath>HA</style>");
                            // Every body outside the caster's team receives an elite equipment and
                            // large stacks of items, using the same team filtering as the roulette
                            // win.
                            TeamIndex[] teams = new TeamIndex[] { TeamIndex.Void, TeamIndex.Lunar, TeamIndex.Monster, TeamIndex.Neutral, TeamIndex.None, TeamIndex.Player };

                            foreach (TeamIndex teamIndex in teams)
                            {
                                if (teamIndex != base.teamComponent.teamIndex)
                                {
                                    ReadOnlyCollection<TeamComponent> teamMembers = TeamComponent.GetTeamMembers(teamIndex);
                                    foreach (TeamComponent teamComponent in teamMembers)
                                    {
                                        CharacterBody characterBody = teamComponent.gameObject.GetComponent<RoR2.CharacterBody>();
                                        if (characterBody.healthComponent.body.teamComponent.teamIndex != base.teamComponent.teamIndex)
                                        {
                                            characterBody.inventory.GiveEquipmentString(RoR2Content.Equipment.AffixRed.name);
                                            characterBody.inventory.GiveItem(RoR2.RoR2Content.Items.InvadingDoppelganger, 1);
                                            characterBody.inventory.GiveItem(RoR2.RoR2Content.Items.BoostDamage, 400);
                                            characterBody.inventory.GiveItem(RoR2.RoR2Content.Items.CutHp, 1);
                                        }
                                    }
                                }
                            }
                            break;
                        case 5:
                            // The combined outcome: a timed stage detonation, both enemy spawns
                            // with slightly different stacks, and the buff to every enemy body.
                            GameObject detonateObject = new GameObject();
                            detonateObject.transform.position = base.transform.position;
                            var detonate = detonateObject.AddComponent<House.StageDetonate>();
                            detonate.activator = base.characterBody;
                            detonate.detonateminutes = 5;
                            
                                GameObject masterPrefab = RoR2.MasterCatalog.FindMasterPrefab("ElectricWormMaster");
                                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(masterPrefab, base.transform.position, Quaternion.identity);
                                CharacterMaster master = gameObject.GetComponent<CharacterMaster>();
                                NetworkServer.Spawn(gameObject);
                            master.SpawnBody(base.transform.position, Quaternion.identity);
                            master.inventory.SetEquipmentIndex(RoR2Content.Equipment.AffixPoison.equipmentIndex);
                            master.inventory.GiveItem(RoR2Content.Items.InvadingDoppelganger, 1);
                            master.inventory.GiveItem(RoR2Content.Items.CutHp, 6);
                            master.inventory.GiveItem(RoR2Content.Items.BoostDamage, 30);
                            
                                GameObject masterPrefab4 = RoR2.MasterCatalog.FindMasterPrefab("BrotherHurtMaster");
                                GameObject gameObject4 = UnityEngine.Object.Instantiate<GameObject>(masterPrefab4, base.transform.position, Quaternion.identity);
                                CharacterMaster master4 = gameObject4.GetComponent<CharacterMaster>();
                                NetworkServer.Spawn(gameObject4);
                                master4.SpawnBody(base.transform.position, Quaternion.identity);
                                master4.inventory.GiveItem(RoR2Content.Items.InvadingDoppelganger, 1);
                                master4.inventory.GiveItem(RoR2Content.Items.CutHp, 3);
                            
                            TeamIndex[] teams2 = new TeamIndex[] { TeamIndex.Void, TeamIndex.Lunar, TeamIndex.Monster, TeamIndex.Neutral, TeamIndex.None, TeamIndex.Player };

                            foreach (TeamIndex teamIndex in teams2)
                            {
                                if (teamIndex != base.teamComponent.teamIndex)
                                {
                                    ReadOnlyCollection<TeamComponent> teamMembers = TeamComponent.GetTeamMembers(teamIndex);
                                    foreach (TeamComponent teamComponent in teamMembers)
                                    {
                                        CharacterBody characterBody = teamComponent.gameObject.GetComponent<RoR2.CharacterBody>();
                                        if (characterBody.healthComponent.body.teamComponent.teamIndex != base.teamComponent.teamIndex)
                                        {
                                            characterBody.inventory.GiveEquipmentString(RoR2Content.Equipment.AffixRed.name);
                                            characterBody.inventory.GiveItem(RoR2.RoR2Content.Items.InvadingDoppelganger, 1);
                                            characterBody.inventory.GiveItem(RoR2.RoR2Content.Items.BoostDamage, 400);
                                            characterBody.inventory.GiveItem(RoR2.RoR2Content.Items.CutHp, 2);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    break;
                case 12: //Joker
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    // Same luck rule as Jackpot but inverted. Positive luck keeps the lower roll,
                    // and negative luck keeps the higher.
                    int jokerLuckCount = Mathf.CeilToInt(Mathf.Abs(base.characterBody.master.luck));
                    int jokerroll = random.Next(1, 7);
                    for (int i = 0; i < jokerLuckCount; i++)
                    {
                        int newRoll = random.Next(1, 7);
                        jokerroll = base.characterBody.master.luck > 0f ? Mathf.Min(jokerroll, newRoll) : Mathf.Max(jokerroll, newRoll);
                    }
                    // A roll r other than 6 plays card 6 + r, so a roll of 2 runs card 8. A roll
                    // of 6 runs cards 7 through 11 in order, all without drawing.
                    if (jokerroll != 6)
                    {
                        particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardJoker, base.characterBody.transform);
                        UnityEngine.Object.Destroy(particle, 3f);
                        CardEffect(6 + jokerroll, theGame, false);
                    }
                    else
                    {
                        particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardJoker2, base.characterBody.transform);
                        UnityEngine.Object.Destroy(particle, 3f);
                        CardEffect(7, theGame, false);
                        CardEffect(8, theGame, false);
                        CardEffect(9, theGame, false);
                        CardEffect(10, theGame, false);
                        CardEffect(11, theGame, false);
                    }
                    break;
                case 13: //Jack
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    // Only plays its sound and effect; it changes no game state.
                    AkSoundEngine.PostEvent(3248008403, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardJack, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    break;
                case 14: //Queen
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(2468804204, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardQueen, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Resets the turn order to identity and replaces both arrays. Only the last
                    // two chambers get ammo type 8.
                    theGame.RouletteOrder = new int[] { 0, 1, 2, 3, 4, 5 };
                    theGame.RouletteAmmo = new int[] { 0, 0, 0, 0, 8, 8 };
                    theGame.UpdateBulletHUD();
                    break;
                case 15: //King
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(1231436655, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardKing, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Replaces the ammo array but keeps the current RouletteOrder.
                    theGame.RouletteAmmo = new int[] { 2, 3, 4, 5, 6, 1 };
                    theGame.UpdateBulletHUD();
                    break;
                case 16: //Ace
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    AkSoundEngine.PostEvent(526690907, base.characterBody.gameObject);
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardAce, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Resets the order and leaves a single loaded chamber, the last one, with ammo
                    // type 9.
                    theGame.RouletteOrder = new int[] { 0, 1, 2, 3, 4, 5 };
                    theGame.RouletteAmmo = new int[] { 0, 0, 0, 0, 0, 9 };
                    theGame.UpdateBulletHUD();
                    break;
                case 17: //Stack
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardStack, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    Inventory inventory = base.characterBody.master.inventory;
                    if (inventory)
                    {
                       // The inventory is restacked with a fresh generator seeded from the stage
                       // RNG. A broadcast chat line then names this body as the user.
                       inventory.ShrineRestackInventory(new Xoroshiro128Plus(RoR2.Run.instance.stageRng.nextUlong));
                       Chat.SubjectFormatChatMessage subjectFormatChatMessage = new Chat.SubjectFormatChatMessage();
                       subjectFormatChatMessage.subjectAsCharacterBody = base.characterBody;
                       subjectFormatChatMessage.baseToken = "SHRINE_RESTACK_USE_MESSAGE";
                       Chat.SendBroadcastChat(subjectFormatChatMessage);
                    }
                    // The shrine effect is spawned on all clients regardless of whether an
                    // inventory was found.
                    EffectManager.SpawnEffect(Resources.Load<GameObject>("Prefabs/Effects/ShrineUseEffect"), new EffectData
                       {
                            origin = base.transform.position,
                            rotation = Quaternion.identity,
                            scale = 1f,
                            color = new Color(1f, 0.23f, 0.6337214f)
                    }, true);
                    break;
                case 18: //Russian Roulette
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardRussianRoulette, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Extends the state to 3.3 s so both shots at 1.5 s and 2.8 s resolve before
                    // the end check. This also delays the return to the main state.
                    duration = 3.3f;
                    RRoullete1t = 1.5f;
                    RRoullete2t = 2.8f;
                    // Positive luck keeps the higher roll, which favors the winning 6. Negative
                    // luck keeps the lower, which favors the lethal 1.
                    int RouletteluckCount = Mathf.CeilToInt(Mathf.Abs(base.characterBody.master.luck)); 
                    int Rouletteroll = random.Next(1, 7);
                    for (int i = 0; i < RouletteluckCount; i++)
                    {
                        int newRoll = random.Next(1, 7);
                        Rouletteroll = base.characterBody.master.luck > 0f ? Mathf.Max(Rouletteroll, newRoll) : Mathf.Min(Rouletteroll, newRoll);
                    }
                    RRouletteResult = Rouletteroll;
                    // Arms the shot checks in FixedUpdate. They first run on the tick after this
                    // one.
                    RRoullete = true;
                    base.PlayAnimation("Gesture, Override", "RussianRoulette", "", duration);
                    break;

                case 19: //All In
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardAllIn, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Does nothing while the run stopwatch is paused. No stake is taken and no
                    // payout is set up.
                    if (!RoR2.Run.instance.runStopwatch.isPaused)
                    {
                        // Takes the whole balance now and pays out when the state ends, using the
                        // stake and this roll.
                        allInGoldSpent = base.characterBody.master.money;
                        allInRoll = random.Next(1, 101);
                        base.characterBody.master.money = 0;
                        allInActivate = true;
                        AkSoundEngine.PostEvent(907448006, base.characterBody.gameObject);
                    }
                    break;
                case 20: //Fortune
                    if (Drawable)
                    {
                        theGame.Draw(true);
                    }
                    // A coin flip. GiveMoney with the current balance doubles it; otherwise the
                    // balance goes to 0.
                    if (random.Next(0, 2) == 1)
                    {
                        base.characterBody.master.GiveMoney(base.characterBody.master.money);
                        particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardFortuneGain, base.characterBody.transform);
                        AkSoundEngine.PostEvent(320863966, base.characterBody.gameObject);
                        UnityEngine.Object.Destroy(particle, 3f);
                    }
                    else
                    {
                        base.characterBody.master.money = 0;
                        particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardFortuneLoss, base.characterBody.transform);
                        AkSoundEngine.PostEvent(3929546696, base.characterBody.gameObject);
                        UnityEngine.Object.Destroy(particle, 3f);
                    }  
                    break;
                case 21: //Three Kind
                    // Shuffles first once more than 50 cards are drawn, so the three look-ahead
                    // reads at Drawn, Drawn + 1 and Drawn + 2 come from a fresh deck.
                    if (theGame.Drawn > 50)
                    {
                        theGame.Shuffle();
                    }
                    particle = UnityEngine.Object.Instantiate(HouseMod2.Modules.Assets.GFXcardThreeOfAKind, base.characterBody.transform);
                    UnityEngine.Object.Destroy(particle, 3f);
                    // Applies the next three cards without drawing. Skipping ID 21 prevents this
                    // card from re-entering itself.
                    int firstCard = theGame.Deck[theGame.Drawn];
                    if (firstCard != 21)
                    {
                        CardEffect(firstCard, theGame, false);
                    }
                    int secondCard = theGame.Deck[theGame.Drawn + 1];
                    if (secondCard != 21)
                    {
                        CardEffect(secondCard, theGame, false);
                    }
                    int thirdCard = theGame.Deck[theGame.Drawn + 2];
                    if (thirdCard != 21)
                    {
                        CardEffect(thirdCard, theGame, false);
                    }
                    // Advances the deck once with Draw(false), and a second time only when this
                    // card may draw.
                    theGame.Draw(false);
                    if (Drawable)
                    {
                        theGame.Draw(false);
                    }
                    break;
            }
        }



        /// <summary>
        /// Other states need at least skill priority to interrupt this one.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
