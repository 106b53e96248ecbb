/*
 * Chooses the enemy a skill acts on, refreshing the choice on a fixed-step timer rather than every
 * frame. FixedUpdate adds each step's time and, every 1 / trackerUpdateFrequency seconds, reruns a
 * full search over every team but the body's own. The result stays in trackingTarget until the
 * next search, and skill states such as DashPunch read it through GetTrackingTarget.
 */
using System;
using RoR2;
using UnityEngine;

namespace HouseMod2.Modules.Components
{
    /// <summary>
    /// Keeps the nearest living enemy in front of the body, within range, as its target; Stinger
    /// lunges at it.
    /// </summary>
    public class HenryTracker : MonoBehaviour
    {
        public float maxTrackingDistance = 20f;
        public float maxTrackingAngle = 60f;
        /// <summary>
        /// Searches per second; 10 means one search every 0.1 s.
        /// </summary>
        public float trackerUpdateFrequency = 10f;

        private CharacterBody characterBody;
        private InputBankTest inputBank;
        private CharacterBody trackingTarget;
        private float trackerUpdateStopwatch;

        private void Awake()
        {
            characterBody = GetComponent<CharacterBody>();
            inputBank = GetComponent<InputBankTest>();
        }

        /// <summary>
        /// The tracked enemy, or null when none is in range or it has died since.
        /// </summary>
        public CharacterBody GetTrackingTarget()
        {
            // A destroyed body compares equal to null in Unity while the field still holds the
            // reference, so it is turned into a real null here.
            return trackingTarget ? trackingTarget : null;
        }

        private void FixedUpdate()
        {
            trackerUpdateStopwatch += Time.fixedDeltaTime;
            if (trackerUpdateStopwatch >= 1f / trackerUpdateFrequency)
            {
                // Subtracting the period rather than zeroing keeps leftover time. With a 0.02 s
                // step and the default 0.1 s period, a search runs about every fifth step without
                // drifting.
                trackerUpdateStopwatch -= 1f / trackerUpdateFrequency;
                SearchForTarget();
            }
        }

        private void SearchForTarget()
        {
            // Without an input bank, the body's forward direction stands in for the aim.
            Vector3 aimDirection = inputBank ? inputBank.aimDirection : transform.forward;
            // nearest starts at the range limit, so only bodies within maxTrackingDistance can
            // win, and each match narrows it. Because of <=, a later body at an equal distance
            // replaces an earlier one.
            float nearest = maxTrackingDistance;
            // Cleared first, so a search that finds nothing leaves no target.
            trackingTarget = null;
            foreach (TeamIndex teamIndex in Enum.GetValues(typeof(TeamIndex)))
            {
                if (teamIndex == characterBody.teamComponent.teamIndex)
                {
                    continue;
                }
                foreach (TeamComponent teamComponent in TeamComponent.GetTeamMembers(teamIndex))
                {
                    CharacterBody body = teamComponent.GetComponent<CharacterBody>();
                    if (!body || !body.healthComponent.alive)
                    {
                        continue;
                    }
                    Vector3 toTarget = body.corePosition - characterBody.corePosition;
                    // Distance runs between core positions, and the angle is measured against the
                    // aim direction, up to 60 degrees either side by default.
                    if (toTarget.magnitude <= nearest && Vector3.Angle(aimDirection, toTarget) <= maxTrackingAngle)
                    {
                        nearest = toTarget.magnitude;
                        trackingTarget = body;
                    }
                }
            }
        }
    }
}
