/*
 * Entry state for the Stinger skill, which hands off at once to another state. With no tracked
 * target, the stock is refunded and the state returns to main. If the primary skill is the slash,
 * the skill goes to Stinger. Otherwise the choice rests on distance and whether the character is
 * grounded.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace HouseMod2.SkillStates.Stinger
{
	public class StingerEntry : BaseSkillState
	{
		private HouseMod2.Modules.Components.HenryTracker tracker;
		public override void OnEnter()
		{
			base.OnEnter();

			tracker = base.GetComponent<HouseMod2.Modules.Components.HenryTracker>();

			// The used stock is given back, so pressing the skill with no target costs nothing.
			if (!tracker.GetTrackingTarget())
			{
				this.activatorSkillSlot.AddOneStock();
				this.outer.SetNextStateToMain();
				return;
			}
			// The token comparison is exact, so any other primary, or a renamed token, falls
			// through to the range logic below.
			if (base.skillLocator.primary.skillDef.skillNameToken == "VALRODOR_HOUSE_BODY_PRIMARY_SLASH_NAME")
            {
				outer.SetNextState(new Stinger());
				return;
			}
			// Range is 10 on the ground and 7 in the air. A target 8 m away gives Uppercut when
			// grounded but DashPunch when airborne.
			float attackRange = 10;
			if (!isGrounded)
				attackRange = 7;

			float targetDistance = Vector3.Distance(transform.position, tracker.GetTrackingTarget().transform.position);

			if (targetDistance <= attackRange)
			{
				if (base.isGrounded)
				{
					this.outer.SetNextState(new Uppercut());
				}
				else
				{
					this.outer.SetNextState(new AirSlam());
				}
			}
			else
			{
				this.outer.SetNextState(new DashPunch());
			}
		}
		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.Stun;
		}
	}
}
