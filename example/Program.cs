// The host's part, through the stand-in's own calls: the loader loads the mod, the game collects
// its content, starts a run, wakes the HUD and spawns the player, then each key presses a skill.
//   dotnet run --project example -- [--stinger] [keys]
// A key is 1 (primary), 2 (secondary), 3 (utility) or 4 (special); --stinger picks Stinger for the
// secondary, as the lobby's loadout does. It prints what happened and decides nothing itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx.Bootstrap;
using HouseMod2.SkillStates;
using RoR2;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;

// Drives one scripted session and reports it: every log message is held in log until Print writes
// it out and clears it, so each printout shows only what happened since the last one. The loadout
// is changed after StartRun and before SpawnPlayer, as a lobby choice would be. For each key, the
// press is followed by single engine steps until every state machine on the body is back in its
// main state. Print then reports the hand, cylinder, health, HUD card table, gold and monsters.
var log = new List<string>();
// Exceptions keep their stack trace, so a failing skill state shows where it threw; other message
// types keep only their text.
Application.logMessageReceived += (text, stack, type) => log.Add(type == LogType.Exception ? "EXCEPTION " + text + Environment.NewLine + stack : text);

Game.Boot();
Chainloader.Load(Assembly.Load("HouseMod2"));
Game.LoadContent();
// First() throws if no survivor was collected.
SurvivorDef survivor = SurvivorCatalog.allSurvivorDefs.First();
Console.WriteLine("Plugins: " + string.Join(", ", Chainloader.PluginInfos.Keys) + "; survivor: " + Language.GetString(survivor.displayNameToken) + " (" + Language.GetString(survivor.bodyPrefab.GetComponent<CharacterBody>().subtitleNameToken) + ")");

CharacterMaster master = Game.StartRun(survivor.bodyPrefab);
if (args.Contains("--stinger"))
{
    // Variant index 1 is the second entry of the secondary family, which House.AddSkillFamily
    // fills with DeckSlot first and Stinger second.
    master.loadout.SetSkillVariant(survivor.bodyPrefab.GetComponent<SkillLocator>().secondary.skillFamily, 1);
}
CharacterBody monster = Game.SpawnMonster("LemurianMaster", new Vector3(0f, 0f, 6f));
HUD hud = Game.WakeHud();
CharacterBody body = Game.SpawnPlayer();
Engine.Step(1.5f);
Print("after 1.5 s");

var slots = new Dictionary<string, SkillSlot> { ["1"] = SkillSlot.Primary, ["2"] = SkillSlot.Secondary, ["3"] = SkillSlot.Utility, ["4"] = SkillSlot.Special };
foreach (string key in args.Where(slots.ContainsKey))
{
    // body turns false once the House's object is destroyed, so every later key is only reported.
    if (!body)
    {
        Console.WriteLine("press " + key + ": the House is dead");
        continue;
    }
    GenericSkill skill = body.skillLocator.GetSkill(slots[key]);
    TheGame hand = body.GetComponent<TheGame>();
    // Key 2 reads Slot1, key 3 reads Slot2 and key 4 reads Slot3. The card is read before the
    // press, so it is the one in hand at that moment.
    int card = key == "2" ? hand.Slot1 : key == "3" ? hand.Slot2 : hand.Slot3;
    bool pressed = Game.Press(body, slots[key]);
    Console.WriteLine();
    Console.WriteLine("press " + key + ": " + Language.GetString(skill.skillDef.skillNameToken)
        + (skill.skillDef.activationState.stateType == typeof(DeckSlot) ? ", card in hand: " + CardName(card) : "") + (pressed ? "" : " (not ready)"));
    var states = new List<string>();
    // The condition is checked before each step, so the loop stops as soon as all machines are
    // idle or the body dies, and never runs past 1000 steps. Each state name is recorded once, in
    // the order first seen.
    for (int i = 0; i < 1000 && body && !body.GetComponents<EntityStateMachine>().All(m => m.IsInMainState()); i++)
    {
        Engine.StepOnce();
        foreach (string state in body ? body.GetComponents<EntityStateMachine>().Where(m => !m.IsInMainState()).Select(m => m.state.GetType().Name) : new string[0])
        {
            if (!states.Contains(state)) states.Add(state);
        }
    }
    Engine.StepOnce();
    Console.WriteLine("states: " + string.Join(" > ", states));
    Print("after press " + key);
}

void Print(string when)
{
    Console.WriteLine("-- " + when + " --");
    foreach (string line in log)
    {
        Console.WriteLine("   " + line);
    }
    log.Clear();
    if (body)
    {
        TheGame game = body.GetComponent<TheGame>();
        Console.WriteLine("hand: " + string.Join(" | ", new[] { game.Slot1, game.Slot2, game.Slot3 }.Select(CardName)));
        // RouletteOrder holds chamber indices in firing order and currentShot counts the rounds
        // already fired, so skipping currentShot entries leaves the rounds still to fire, each
        // shown by its chamber's content.
        Console.WriteLine("cylinder: chambers [" + string.Join(",", game.RouletteAmmo) + "], fires next [" + string.Join(",", game.RouletteOrder.Skip(game.currentShot).Select(i => game.RouletteAmmo[i])) + "]");
        Console.WriteLine("health: " + body.healthComponent.health.ToString("F0") + "/" + body.healthComponent.fullHealth.ToString("F0"));
    }
    // The table is the first child locator under the HUD that has a Draw child; when none exists,
    // the HUD line is skipped.
    ChildLocator table = hud.mainContainer.GetComponentsInChildren<ChildLocator>().FirstOrDefault(c => c.FindChild("Draw"));
    if (table)
    {
        // A card slot with no sprite prints as "-".
        Console.WriteLine("HUD " + table.name + ": draw " + table.FindChild("Draw").GetComponent<Text>().text + ", discard " + table.FindChild("Discard").GetComponent<Text>().text
            + ", cards " + string.Join(" ", new[] { "CardSlot1", "CardSlot2", "CardSlot3" }.Select(n => table.FindChild(n).GetComponent<Image>().sprite?.name ?? "-"))
            + ", cooldowns " + string.Join(" ", new[] { "CardText1", "CardText2", "CardText3" }.Select(n => "'" + table.FindChild(n).GetComponent<Text>().text + "'")));
    }
    Console.WriteLine("gold: " + master.money + ", monsters: " + string.Join(", ", TeamComponent.GetTeamMembers(TeamIndex.Monster).Select(t => t.body).Where(b => b)
        .Select(b => b.GetDisplayName() + " " + b.healthComponent.health.ToString("F0") + "/" + b.healthComponent.fullHealth.ToString("F0"))));
}

// Cards 1 to 21 index cardNameTokens from zero, so card 1 reads entry 0. Any other number prints
// raw; for example, 22 gives "card 22".
string CardName(int card) => card >= 1 && card <= 21 ? Language.GetString(TheGame.cardNameTokens[card - 1]) : "card " + card;
