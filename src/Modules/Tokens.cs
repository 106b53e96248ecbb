/*
 * Registers the display strings for a playable character through R2API's LanguageAPI: its name,
 * description, lore, outro lines, skins, the revolver's bullet types, its cards, a set of other
 * skills, and achievements. One static method builds each string and adds it under a key made from
 * a single shared prefix. Some strings are joined from paragraphs with platform line breaks;
 * others come from string.Format with damage coefficients read from static fields of skill-state
 * classes. Text carries the game's rich-text style and color tags. The class keeps no state, and
 * formatted numbers are fixed when the method runs.
 */
using System;
using R2API;

namespace HouseMod2.Modules
{
    /// <summary>
    /// Static holder with no fields; all of its work is the single registration method below.
    /// </summary>
    internal static class Tokens
    {
        /// <summary>
        /// Adds every token in one straight pass with no branching. The formatted entries read
        /// static fields such as Roulette.StandardShotDC when this runs, so the registered text
        /// shows the values current then. Changing those fields afterwards will not update text
        /// that is already registered.
        /// </summary>
        internal static void AddTokens()
        {
            #region Henry
            // Every key below is this prefix plus a suffix, for example prefix + "NAME" gives
            // "VALRODOR_HOUSE_BODY_NAME". Changing the prefix renames every token at once, and any
            // code that looks these tokens up must use the same full keys.
            string prefix = "VALRODOR_HOUSE_BODY_";
            // The description is grown by repeated concatenation. This first part opens a color
            // tag, and no closing tag follows anywhere in desc, so every paragraph appended after
            // it falls under that color. Each part ends with two platform line breaks to leave a
            // blank line between paragraphs.
            string desc = "The House is a mad gambler, who relies on his luck to push through tough situations, high risk, high reward." + "<color=#CCD3E0>" + Environment.NewLine + Environment.NewLine;
            // Each "< ! >" paragraph ends with a double line break, the last one included, so the
            // finished description also ends with that blank gap.
            desc = desc + "< ! > His trusty firearm, a 6 shooter revolver called ''roulette'' has a wide range of powerful and dangerous ammo availiable for it, and it fires loaded ammo in a random order, so be carefull when firing, else you'll waste a Buck shot at range, take self-damage, or otherwise botch your shot due to rng." + Environment.NewLine + Environment.NewLine;
            desc = desc + "< ! > The House's cards grant him a very large range of abilities, some good, some bad, some a bit of both, and others neither, while a few do something Random... if you want to try your luck." + Environment.NewLine + Environment.NewLine;
            // The deck behaviour described here, with fixed card counts, reshuffling and seeing
            // each card once per shuffle, is plain text only. Nothing in this method enforces it,
            // so the text has to be edited by hand if the deck logic changes.
            desc = desc + "< ! > As The House uses a deck of cards, each card is only in the deck so many times, and when you run out, you reshuffle, so the more cards you discard, the higher the likelyhood of getting a card you have not seen yet, and you're guaranteed to see each card in the deck per shuffle (assuming you didn't shuffle early)." + Environment.NewLine + Environment.NewLine;
            desc = desc + "< ! > Each card slot has a cooldown, so it may not be a good idea to always be spamming through cards, as while it can earn you gold, it can also leave you wide open, so cycle wisely" + Environment.NewLine + Environment.NewLine;

            // House
            string outroFlavorText = "..and so he left, rolling higher than ever";

            // The long run of spaces is part of the literal and is kept as written, which produces
            // the visible gap between the two halves of the line.
            string outroFailureText = "..and so you didn't play The House..                  ..The House played you";

            // The lore is a single expression joined with +. Each line of dialogue is followed by
            // two line breaks except the last, so the text ends directly after the final line.
            string lore = "So, what was a guy like you even doing on the Contact Light anyhows?" + Environment.NewLine + Environment.NewLine +
                "Me? Well, I lost my playing cards right here on this hellscape, they ended up being recovered by their crew, boy was I down on my luck that day" + Environment.NewLine + Environment.NewLine +
                "So? I mean, who cares right? What's so special about some damn playing cards? 'you pullin' my leg aint'cha?" + Environment.NewLine + Environment.NewLine +
                "These aren't just playing cards, they came with this gun as a set. You see, the cards have strange properties, and summon bullets in the gun, as well as al-" + Environment.NewLine + Environment.NewLine +
                "Yeah right, I'm sure they do pall, I think you've spent a little too much time in the void" + Environment.NewLine + Environment.NewLine +
                "I can prove it... see?" + Environment.NewLine + Environment.NewLine +
                "... well I'll be!" + Environment.NewLine + Environment.NewLine +
                "The cards seem to have immense power, and wield strange effects, and no matter how hard I try, I can never draw more until I use one" + Environment.NewLine + Environment.NewLine +
                "How does that all work then?" + Environment.NewLine + Environment.NewLine +
                "I'm a gambler, not a scientist, all I know is that I can't let anyone get a hold of these artifacts, they'd be too dangerous in the hands of someone less... experienced, with lady luck" + Environment.NewLine + Environment.NewLine +
                "Heh, you speak as if you'd met 'er" + Environment.NewLine + Environment.NewLine +
                "Well, I had a run in with her" + Environment.NewLine + Environment.NewLine +
                "Say what now?" + Environment.NewLine + Environment.NewLine +
                "She runs a casino in the void, god only knows how she gets patrons down there, all I can tell you is that they definitely do NOT like said patrons walking out with more than what they went in with, slot machine nearly killed me" + Environment.NewLine + Environment.NewLine +
                "Woah woah Woah! Easy there, slow down now, a casino in the void? a slot machine nearly killed you?... take it thats where you got those artifacts, eh?" + Environment.NewLine + Environment.NewLine +
                "Well, if it weren't for my first prize being these artifacts, I might not have pulled so much from that slot machine, turned the damn thing into a money printer, the host was not so pleased, got myself kicked out, been being chased that same slot machine ever since" + Environment.NewLine + Environment.NewLine +
                "Speakin' o' slot machines, a new one just got installed in the ships entertainment lobby, folks've been sayin' the damn things livin' or sumin', crazy b-" + Environment.NewLine + Environment.NewLine +
                "..They installed what now?!";


            // The core body tokens (name, description, subtitle, lore and both outro texts) all
            // share the prefix, differing only by suffix.
            LanguageAPI.Add(prefix + "NAME", "House");
            LanguageAPI.Add(prefix + "DESCRIPTION", desc);
            LanguageAPI.Add(prefix + "SUBTITLE", "The Mad Gambler");
            LanguageAPI.Add(prefix + "LORE", lore);
            LanguageAPI.Add(prefix + "OUTRO_FLAVOR", outroFlavorText);
            LanguageAPI.Add(prefix + "OUTRO_FAILURE", outroFailureText);

            // Skin names are registered under DEFAULT_SKIN_NAME and MASTERY_SKIN_NAME, following
            // the same prefix-plus-suffix scheme.
            LanguageAPI.Add(prefix + "DEFAULT_SKIN_NAME", "House (Model by EvneNor)");
            LanguageAPI.Add(prefix + "MASTERY_SKIN_NAME", "Mansion");

            //deck slot passive
            LanguageAPI.Add(prefix + "DECKSLOT_NAME", "The Game");
            // The cooldown, discard and draw-three rules in this text are literal wording and are
            // not derived from any field.
            LanguageAPI.Add(prefix + "DECKSLOT_DESCRIPTION", "Instead of <style=cIsUtility>abilities</style>, The House uses <style=cIsUtility>Cards</style>, each card has a unique effect. Once a card is used, its slot goes on cooldown, you discard your hand, and draw 3 new cards.");
            // Keyword text is split with single line breaks, and each entry starts with a
            // cKeywordName style span that serves as its heading. The reload numbers (6 shots, 50%
            // and 25% chances) are typed into the string, not read from code.
            LanguageAPI.Add(prefix + "DECKSLOT_KEYWORD", "[ABILITIES IN THE LOADOUT ARE DISPLAY ONLY]" + Environment.NewLine + "<style=cKeywordName>Note</style>Cards, bullets, and their effects can be seen in the loadout screen" + Environment.NewLine + "<style=cKeywordName>Reloading</style>Using a card causes you to reload 6 shots into your gun, 50% chance to load 1 random special round, 25% chance to load 2 specials rounds" + Environment.NewLine + "<style=cKeywordName>Roulette</style>Your M1 fires your revolver ''roulette'' which fires loaded bullets in a random order, and cannot shoot once out of ammo.");


            // The bullet names and descriptions start here. The entries that show damage multiply
            // a coefficient by 100 to give a percent, so a coefficient of 1.5 would show as "150%
            // damage".
            LanguageAPI.Add(prefix + "STANDARD_SHOT_NAME", "Standard Shot");
            LanguageAPI.Add(prefix + "STANDARD_SHOT_DESCRIPTION", string.Format("Fire a standard bullet for <style=cIsDamage>{0}% damage</style>.", 100f * HouseMod2.SkillStates.Roulette.StandardShotDC));
            LanguageAPI.Add(prefix + "BUCK_SHOT_NAME", "Buck Shot");
            // The argument order matters: {0} is the per-pellet percent and {1} is BuckShotCount.
            // A coefficient of 0.5 with 8 pellets would read "50% x 8 damage".
            LanguageAPI.Add(prefix + "BUCK_SHOT_DESCRIPTION", string.Format("Fire a shotgun blast for <style=cIsDamage>{0}% x {1} damage</style>.", 100f * HouseMod2.SkillStates.Roulette.BuckShotDC, HouseMod2.SkillStates.Roulette.BuckShotCount));
            LanguageAPI.Add(prefix + "WOUND_SHOT_NAME", "Wound Shot");
            // One count drives three numbers. Hits are WoundShotCount * 3, while burn and bleed
            // each equal WoundShotCount, so a count of 2 reads "6 times", "2 Burn" and "2 Bleed".
            LanguageAPI.Add(prefix + "WOUND_SHOT_DESCRIPTION", string.Format("Fire a shot that hits <style=cIsUtility>{0} times</style> for no damage, and applies <style=cIsDamage>{1} Burn</style> and <style=cIsDamage>{2} Bleed</style>, and has a high proc coefficient.", HouseMod2.SkillStates.Roulette.WoundShotCount * 3, HouseMod2.SkillStates.Roulette.WoundShotCount, HouseMod2.SkillStates.Roulette.WoundShotCount));
            LanguageAPI.Add(prefix + "EXPLOSIVE_SHOT_NAME", "Explosive Shot");
            LanguageAPI.Add(prefix + "EXPLOSIVE_SHOT_DESCRIPTION", string.Format("Fire an explosive projectile that deals <style=cIsDamage>{0}% damage</style> in an AoE.", 100f * HouseMod2.SkillStates.Roulette.ExplosiveShotDC));
            LanguageAPI.Add(prefix + "BLANK_SHOT_NAME", "Blank Shot");
            // Blank Shot and Snake Shot have no format arguments; the 25% self-damage figure for
            // Snake Shot is fixed text.
            LanguageAPI.Add(prefix + "BLANK_SHOT_DESCRIPTION", "Attempt to fire a shot, <style=cSub>fail</style>, and proceed to look stupid lel.");
            LanguageAPI.Add(prefix + "SNAKE_SHOT_NAME", "Snake Shot");
            LanguageAPI.Add(prefix + "SNAKE_SHOT_DESCRIPTION", "Attempt to fire a shot, <style=cSub>fail</style>, and proceed to take <style=cDeath>25% of your max health as damage</style>.");

            // The card entries that follow are mostly fixed text. Their counts, chances and
            // percentages (2 explosive shots, 50% heal, 20% and 17% chances, 1/6 odds) do not
            // follow any field and need manual edits if the card effects change.
            LanguageAPI.Add(prefix + "CLUBS_NAME", "7 of Clubs");
            LanguageAPI.Add(prefix + "CLUBS_DESCRIPTION", "<style=cIsUtility>Guarantees</style> your next 2 bullets will be Explosive Shots.");
            LanguageAPI.Add(prefix + "DIAMONDS_NAME", "7 of Diamonds");
            LanguageAPI.Add(prefix + "DIAMONDS_DESCRIPTION", "<style=cShrine>Grants Gold</style> <style=cSub>(scales with chest costs)</style>.");
            LanguageAPI.Add(prefix + "HEARTS_NAME", "7 of Hearts");
            LanguageAPI.Add(prefix + "HEARTS_DESCRIPTION", "<style=cIsHealing>Heals you for 50% of your max HP</style>");
            LanguageAPI.Add(prefix + "SPADES_NAME", "7 of Spades");
            LanguageAPI.Add(prefix + "SPADES_DESCRIPTION", "<style=cIsUtility>Loads 3 positive special rounds</style> into roulette.");
            LanguageAPI.Add(prefix + "JACKPOT_NAME", "Jackpot");
            LanguageAPI.Add(prefix + "JACKPOT_DESCRIPTION", "Randomly activates the effects of ''7 of Clubs'', ''7 of Diamonds'', ''7 of Hearts'', or ''7 of Spades'', 20% chance to <style=cIsUtility>activate all at once</style>, as well as grant a brief 5 second period of <style=cIsUtility>bonus Attack/Movement speed and luck</style>, and <style=cIsDamage>unlimited positive special ammo</style>.");
            LanguageAPI.Add(prefix + "52_NAME", "Pick-Up 52");
            // This card reads its damage from TheGame.CardDamage rather than from a Roulette
            // field, again scaled by 100 into a percent.
            LanguageAPI.Add(prefix + "52_DESCRIPTION", string.Format("Throws all remaining cards into the air and shuffles everything back into the draw pile, each card deals <style=cIsDamage>{0}% Damage</style>", 100f * HouseMod2.SkillStates.TheGame.CardDamage));
            LanguageAPI.Add(prefix + "SNAKE_NAME", "Snake Eyes");
            LanguageAPI.Add(prefix + "SNAKE_DESCRIPTION", "<style=cArtifact>Loads 2 Snake Shots</style> into roulette");
            LanguageAPI.Add(prefix + "BUST_NAME", "Bust");
            LanguageAPI.Add(prefix + "BUST_DESCRIPTION", "Instantly <style=cDeath>take damage</style>");
            LanguageAPI.Add(prefix + "SWORDS_NAME", "10 of Swords");
            LanguageAPI.Add(prefix + "SWORDS_DESCRIPTION", "Summon powerful enemies around yourself");
            LanguageAPI.Add(prefix + "COINS_NAME", "5 of coins");
            LanguageAPI.Add(prefix + "COINS_DESCRIPTION", "<style=cArtifact>Lose half your current gold</style>");
            LanguageAPI.Add(prefix + "TOWER_NAME", "The Tower");
            LanguageAPI.Add(prefix + "TOWER_DESCRIPTION", "<style=cArtifact>Crisis</style>, <style=cDeath>Destruction</style>, <style=cArtifact>Catastrophe</style>, <style=cDeath>Losses</style>, <style=cArtifact>Obstacles</style>, <style=cDeath>Volatile</style>");
            LanguageAPI.Add(prefix + "JOKER_NAME", "Joker");
            LanguageAPI.Add(prefix + "JOKER_DESCRIPTION", "Activates a random other <style=cArtifact>Purple Card Effect</style>, 17% chance to activate <style=cArtifact>all of them at once</style>");
            LanguageAPI.Add(prefix + "JACK_NAME", "Jack");
            LanguageAPI.Add(prefix + "JACK_DESCRIPTION", "Does nothing");
            LanguageAPI.Add(prefix + "QUEEN_NAME", "Queen");
            // Queen's shown damage is the standard shot's coefficient tripled, so a StandardShotDC
            // of 1 reads "300% damage". Ace below uses the same field times 6, giving "600%" for
            // the same input.
            LanguageAPI.Add(prefix + "QUEEN_DESCRIPTION", string.Format("Loads nothing but 2 unique shots that deals <style=cIsDamage>{0}% damage</style>", 100f * HouseMod2.SkillStates.Roulette.StandardShotDC * 3));
            LanguageAPI.Add(prefix + "KING_NAME", "King");
            LanguageAPI.Add(prefix + "KING_DESCRIPTION", "Loads one of each special round");
            LanguageAPI.Add(prefix + "ACE_NAME", "Ace");
            LanguageAPI.Add(prefix + "ACE_DESCRIPTION", string.Format("Loads nothing but 1 unique shot that deals <style=cIsDamage>{0}% damage</style>", 100f * HouseMod2.SkillStates.Roulette.StandardShotDC * 6));
            LanguageAPI.Add(prefix + "ORDER_NAME", "Order");
            LanguageAPI.Add(prefix + "ORDER_DESCRIPTION", "Stacks all of your items into one item per tier");
            LanguageAPI.Add(prefix + "RROULETTE_NAME", "Russian Roulette");
            LanguageAPI.Add(prefix + "RROULETTE_DESCRIPTION", "1/6 chance <style=cDeath>to die</style>, 4/6 chance to do nothing, 1/6 chance to <style=cIsDamage>kill everything on the map</style> and <style=cIsUtility>spawn a legendary item</style>");
            LanguageAPI.Add(prefix + "ALLIN_NAME", "All In");
            LanguageAPI.Add(prefix + "ALLIN_DESCRIPTION", "Spend all of your gold for a <style=cIsUtility>chance to get an item</style> (more gold spent = more chance to get an item)");
            LanguageAPI.Add(prefix + "FORTUNE_NAME", "Wheel of Fortune");
            LanguageAPI.Add(prefix + "FORTUNE_DESCRIPTION", "50% chance to <style=cShrine>double current gold</style>, 50% chance to <style=cArtifact>lose all gold</style>");
            LanguageAPI.Add(prefix + "THREEOFAKIND_NAME", "Three of a Kind");
            LanguageAPI.Add(prefix + "THREEOFAKIND_DESCRIPTION", "Draw and <style=cIsUtility>play the entire next hand</style> all at once");



            // The passive entry is registered under PASSIVE_NAME and PASSIVE_DESCRIPTION with the
            // text exactly as written.
            LanguageAPI.Add(prefix + "PASSIVE_NAME", "Henry passive");
            LanguageAPI.Add(prefix + "PASSIVE_DESCRIPTION", "Sample text.");

            // The sword's 280 is a literal, not a field read, so it will not follow any change to
            // that skill's damage.
            LanguageAPI.Add(prefix + "PRIMARY_SLASH_NAME", "Sword");
            LanguageAPI.Add(prefix + "PRIMARY_SLASH_DESCRIPTION", "<style=cIsUtility>Agile.</style> " + string.Format("Swing forward for <style=cIsDamage>{0}% damage</style>.", 280f));

            LanguageAPI.Add(prefix + "PRIMARY_PUNCH_NAME", "Boxing Gloves");
            // The punch figure 240.00002f is also a literal passed straight to string.Format, so
            // the text does not track the punch skill's actual coefficient.
            LanguageAPI.Add(prefix + "PRIMARY_PUNCH_DESCRIPTION", "<style=cIsUtility>Agile.</style> " + string.Format("Punch rapidly for <style=cIsDamage>{0}% damage</style>. <style=cIsUtility>Ignores armor.</style>", 240.00002f));

            LanguageAPI.Add(prefix + "PRIMARY_GUN_NAME", "Pistol");
            // Each of these gun descriptions takes its percent from a different skill-state
            // class's damageCoefficient (ShootAlt here, Shoot next), so the two entries can show
            // different values.
            LanguageAPI.Add(prefix + "PRIMARY_GUN_DESCRIPTION", "<style=cIsUtility>Agile.</style> " + string.Format("Fire a small pistol for <style=cIsDamage>{0}% damage</style>.", 100f * HouseMod2.SkillStates.ShootAlt.damageCoefficient));

            LanguageAPI.Add(prefix + "SECONDARY_GUN_NAME", "Handgun");
            LanguageAPI.Add(prefix + "SECONDARY_GUN_DESCRIPTION", "<style=cIsUtility>Agile.</style> " + string.Format("Fire a handgun for <style=cIsDamage>{0}% damage</style>.", 100f * HouseMod2.SkillStates.Shoot.damageCoefficient));

            LanguageAPI.Add(prefix + "SECONDARY_STINGER_NAME", "Stinger");
            // The coefficient here is read from the nested Stinger.Stinger type.
            LanguageAPI.Add(prefix + "SECONDARY_STINGER_DESCRIPTION", "<style=cIsUtility>Agile.</style> " + string.Format("Lunge at an enemy for <style=cIsDamage>{0}% damage</style>.", 100f * HouseMod2.SkillStates.Stinger.Stinger.damageCoefficient));

            LanguageAPI.Add(prefix + "SECONDARY_UZI_NAME", "Uzi");
            LanguageAPI.Add(prefix + "SECONDARY_UZI_DESCRIPTION", string.Format("Fire an uzi for <style=cIsDamage>{0}% damage</style>.", 100f * HouseMod2.SkillStates.ShootUzi.damageCoefficient));

            LanguageAPI.Add(prefix + "UTILITY_ROLL_NAME", "Roll");
            // The 300 armor and the no-hit rule are fixed wording with no field behind them.
            LanguageAPI.Add(prefix + "UTILITY_ROLL_DESCRIPTION", "Roll a short distance, gaining <style=cIsUtility>300 armor</style>. <style=cIsUtility>You cannot be hit during the roll.</style>");

            LanguageAPI.Add(prefix + "UTILITY_SHOTGUN_NAME", "Shotgun");
            // The argument order is reversed compared with the buck shot line: {0} is bulletCount
            // and {1} is the per-bullet percent, so 8 bullets at 0.6 would read "8x60% damage".
            LanguageAPI.Add(prefix + "UTILITY_SHOTGUN_DESCRIPTION", string.Format("Fire a <style=cIsUtility>shotgun</style> for <style=cIsDamage>{0}x{1}% damage</style>, launching yourself with the recoil.", HouseMod2.SkillStates.Henry.Shotgun.BaseShotgunBlast.bulletCount, 100f * HouseMod2.SkillStates.Henry.Shotgun.BaseShotgunBlast.damageCoefficient));

            LanguageAPI.Add(prefix + "SPECIAL_BOMB_NAME", "Bomb");
            LanguageAPI.Add(prefix + "SPECIAL_BOMB_DESCRIPTION", string.Format("Throw a bomb for <style=cIsDamage>{0}% damage</style>.", 100f * HouseMod2.SkillStates.ThrowBomb.damageCoefficient));

            LanguageAPI.Add(prefix + "SPECIAL_SCEPBOMB_NAME", "More Bombs!");
            // The scepter text from Helpers.ScepterDescription is concatenated after the formatted
            // damage sentence, so it always follows the base description.
            LanguageAPI.Add(prefix + "SPECIAL_SCEPBOMB_DESCRIPTION", string.Format("Throw a bomb for <style=cIsDamage>{0}% damage</style>.", 100f * HouseMod2.SkillStates.ThrowBomb.damageCoefficient) + Modules.Helpers.ScepterDescription("Hold up to 4 bombs. Cooldown is halved."));

            LanguageAPI.Add(prefix + "SPECIAL_BAZOOKA_NAME", "Bazooka");
            // The damage range takes its minimum and maximum from two separate BazookaFire fields,
            // so the text reads as "{min}%-{max}%".
            LanguageAPI.Add(prefix + "SPECIAL_BAZOOKA_DESCRIPTION", string.Format("Charge and fire rockets for <style=cIsDamage>{0}%-{1}% damage</style>.", 100f * HouseMod2.SkillStates.Bazooka.BazookaFire.minDamageCoefficient, 100f * HouseMod2.SkillStates.Bazooka.BazookaFire.maxDamageCoefficient));

            LanguageAPI.Add(prefix + "PRIMARY_BAZOOKA_NAME", "Fire");
            LanguageAPI.Add(prefix + "PRIMARY_BAZOOKA_DESCRIPTION", string.Format("Charge and fire a rocket for <style=cIsDamage>{0}%-{1}% damage</style>.", 100f * HouseMod2.SkillStates.Bazooka.BazookaFire.minDamageCoefficient, 100f * HouseMod2.SkillStates.Bazooka.BazookaFire.maxDamageCoefficient));

            LanguageAPI.Add(prefix + "PRIMARY_BAZOOKAOUT_NAME", "Cancel");
            LanguageAPI.Add(prefix + "PRIMARY_BAZOOKAOUT_DESCRIPTION", "Put your <style=cIsDamage>bazooka</style> away.");

            LanguageAPI.Add(prefix + "SPECIAL_SCEPBAZOOKA_NAME", "Armageddon");
            // The scepter bazooka entries read their coefficients from
            // Bazooka.Scepter.BazookaFire, a different type from the one used two entries above,
            // so the ranges can differ between them.
            LanguageAPI.Add(prefix + "SPECIAL_SCEPBAZOOKA_DESCRIPTION", string.Format("Charge and fire rockets for <style=cIsDamage>{0}%-{1}% damage</style>.", 100f * HouseMod2.SkillStates.Bazooka.Scepter.BazookaFire.minDamageCoefficient, 100f * HouseMod2.SkillStates.Bazooka.Scepter.BazookaFire.maxDamageCoefficient) + Modules.Helpers.ScepterDescription("Hold two Bazookas at once."));

            LanguageAPI.Add(prefix + "PRIMARY_SCEPBAZOOKA_NAME", "Fire");
            // This key shares its description text and scepter suffix with the SPECIAL_SCEPBAZOOKA
            // entry above.
            LanguageAPI.Add(prefix + "PRIMARY_SCEPBAZOOKA_DESCRIPTION", string.Format("Charge and fire a rocket for <style=cIsDamage>{0}%-{1}% damage</style>.", 100f * HouseMod2.SkillStates.Bazooka.Scepter.BazookaFire.minDamageCoefficient, 100f * HouseMod2.SkillStates.Bazooka.Scepter.BazookaFire.maxDamageCoefficient) + Modules.Helpers.ScepterDescription("Hold two Bazookas at once."));

            #endregion

            #region Achievements

            // Each achievement uses three keys built from one stem: _ACHIEVEMENT_NAME,
            // _ACHIEVEMENT_DESC and _UNLOCKABLE_NAME. The achievement name and the unlockable name
            // are given the same text.
            LanguageAPI.Add(prefix + "UNLOCKABLE_ACHIEVEMENT_NAME", "Prelude");
            LanguageAPI.Add(prefix + "UNLOCKABLE_ACHIEVEMENT_DESC", "Enter Titanic Plains.");
            LanguageAPI.Add(prefix + "UNLOCKABLE_UNLOCKABLE_NAME", "Prelude");

            LanguageAPI.Add(prefix + "MASTERYUNLOCKABLE_ACHIEVEMENT_NAME", "Henry: Mastery");
            // The conditions in these descriptions are display text only; this method does not
            // check or grant anything.
            LanguageAPI.Add(prefix + "MASTERYUNLOCKABLE_ACHIEVEMENT_DESC", "As Henry, beat the game or obliterate on Monsoon.");
            LanguageAPI.Add(prefix + "MASTERYUNLOCKABLE_UNLOCKABLE_NAME", "Henry: Mastery");

            LanguageAPI.Add(prefix + "TYPHOONUNLOCKABLE_ACHIEVEMENT_NAME", "Henry: Grand Mastery");
            LanguageAPI.Add(prefix + "TYPHOONUNLOCKABLE_ACHIEVEMENT_DESC", "As Henry, beat the game or obliterate on Typhoon.");
            LanguageAPI.Add(prefix + "TYPHOONUNLOCKABLE_UNLOCKABLE_NAME", "Henry: Grand Mastery");

            // The DANTEUNLOCKABLE and VERGILUNLOCKABLE stems follow the same three-key pattern as
            // the mastery entries, each with its own condition text.
            LanguageAPI.Add(prefix + "DANTEUNLOCKABLE_ACHIEVEMENT_NAME", "Henry: Jackpot");
            LanguageAPI.Add(prefix + "DANTEUNLOCKABLE_ACHIEVEMENT_DESC", "As Henry, defeat a Twisted Scavenger on Monsoon.");
            LanguageAPI.Add(prefix + "DANTEUNLOCKABLE_UNLOCKABLE_NAME", "Henry: Jackpot");

            LanguageAPI.Add(prefix + "VERGILUNLOCKABLE_ACHIEVEMENT_NAME", "Henry: 200% Motivated");
            LanguageAPI.Add(prefix + "VERGILUNLOCKABLE_ACHIEVEMENT_DESC", "As Henry, defeat the King of Nothing with no items.");
            LanguageAPI.Add(prefix + "VERGILUNLOCKABLE_UNLOCKABLE_NAME", "Henry: 200% Motivated");
            #endregion

        }
    }
}
