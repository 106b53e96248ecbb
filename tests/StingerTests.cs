/*
 * Tests the Stinger secondary, which chooses a follow-up state from where the target is and
 * whether the user is on the ground. When no target is found it gives the charge back.
 * PressStinger records which states the Body state machine passes through, and the tests compare
 * that list and check the damage and movement that follow.
 */
using System.Collections.Generic;
using System.Linq;
using HouseMod2.SkillStates.Stinger;
using RoR2;
using UnityEngine;
using Xunit;

namespace HouseMod2.Tests
{
    public class StingerTests
    {
        // Presses the secondary and lists the Body machine's states until it is back in its main state.
        static List<string> PressStinger(CharacterBody body)
        {
            var states = new List<string>();
            EntityStateMachine machine = body.GetComponent<EntityStateMachine>();
            Assert.True(Game.Press(body, SkillSlot.Secondary));
            // The first step is always taken, because the machine can still be in its main state
            // just after the press. The 200-step cap keeps a stuck state from hanging the test,
            // and only changes of state are recorded.
            for (int i = 0; i < 200 && (i == 0 || !machine.IsInMainState()); i++)
            {
                Engine.StepOnce();
                string state = machine.state.GetType().Name;
                if (states.LastOrDefault() != state) states.Add(state);
            }
            return states;
        }

        [Fact]
        public void StingerUppercutsTheMonsterNearby()
        {
            CharacterBody body = Host.StartRun(new Vector3(0, 0, 6), 1);
            CharacterBody monster = Host.Monster();
            Assert.Equal(new[] { "StingerEntry", "Uppercut", "GenericCharacterMain" }, PressStinger(body));
            Assert.Equal(monster.healthComponent.fullHealth - Uppercut.damageCoefficient * body.damage, monster.healthComponent.health, 3);
            // The uppercut lifts the monster off the ground.
            Assert.True(monster.transform.position.y > 0f);
            Host.NoExceptions();
        }

        [Fact]
        public void StingerRefundsWithNoTargetAndPicksByDistanceAndGround()
        {
            CharacterBody body = Host.StartRun(null, 1);
            Assert.Equal(new[] { "StingerEntry", "GenericCharacterMain" }, PressStinger(body));
            // With no target, the state goes straight back to main, the secondary's charge is
            // given back and nothing is hit.
            Assert.Equal(1, body.skillLocator.secondary.stock);
            Assert.Empty(Host.Lines("[damage]"));

            body = Host.StartRun(new Vector3(0, 0, 6), 1);
            // Starting 3 m up makes the user airborne, so the state picks AirSlam. The slam brings
            // the user down to the ground.
            body.transform.position = new Vector3(0, 3, 0);
            Engine.Step(0.1f);
            Assert.Equal(new[] { "StingerEntry", "AirSlam", "GenericCharacterMain" }, PressStinger(body));
            Assert.Equal(0f, body.transform.position.y);
            Assert.Single(Host.Lines("[damage] Lemurian took " + (AirSlam.damageCoefficient * body.damage).ToString("F1") + " from House"));

            // A monster 15 m away picks DashPunch, which carries the user past 10 m.
            body = Host.StartRun(new Vector3(0, 0, 15), 1);
            Assert.Equal(new[] { "StingerEntry", "DashPunch", "GenericCharacterMain" }, PressStinger(body));
            Assert.True(body.transform.position.z > 10f);
            Assert.Single(Host.Lines("[damage] Lemurian took " + (DashPunch.damageCoefficient * body.damage).ToString("F1") + " from House"));
        }
    
        [Fact]
        public void StingerLungesHitsAndHopsAwayThroughStingerExit()
        {
            CharacterBody body = Host.StartRun(new Vector3(0, 0, 10), 1);
            EntityStateMachine machine = body.GetComponent<EntityStateMachine>();
            // Stinger is entered directly so its lunge can be tested. It hits once, and
            // StingerExit hops the user upward before the machine returns to main.
            machine.SetNextState(new Stinger());
            for (int i = 0; i < 50 && !(machine.state is StingerExit); i++) Engine.StepOnce();
            Assert.IsType<StingerExit>(machine.state);
            Assert.True(body.characterMotor.velocity.y > 0f);
            Assert.Single(Host.Lines("[damage] Lemurian took " + (Stinger.damageCoefficient * body.damage).ToString("F1") + " from House"));
            Engine.Step(0.2f);
            Assert.True(machine.IsInMainState());
        }
    }
}
