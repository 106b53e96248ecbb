/*
 * Carries the body to the tracker's target and strikes once on arrival. The target is fixed in
 * OnEnter. FixedUpdate, on the authority only, drives velocity toward it every step, then stops,
 * hits through Stinger.HitTarget, and returns to the main state.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace HouseMod2.SkillStates.Stinger
{
	/// <summary>
	/// With the target far: dashes to it and hits it on arrival.
	/// </summary>
	public class DashPunch : BaseSkillState
	{
		public static float damageCoefficient = 3f;
		public static float speed = 50f;
		public static float maxDuration = 1f;

		private CharacterBody target;

		public override void OnEnter()
		{
			base.OnEnter();
			target = base.GetComponent<HouseMod2.Modules.Components.HenryTracker>().GetTrackingTarget();
		}
		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (!base.isAuthority)
			{
				return;
			}
			if (!target || base.fixedAge >= maxDuration)
			{
				this.outer.SetNextStateToMain();
				return;
			}
			Vector3 toTarget = target.transform.position - transform.position;
			// Arrival means within 2 m plus the target's radius. At speed 50, a target 20 m away
			// is reached in about 0.4 s, inside the 1 s limit; a lost target or a timeout ends the
			// state without a hit.
			if (toTarget.magnitude > 2f + target.radius)
			{
				base.characterMotor.velocity = toTarget.normalized * speed;
				return;
			}
			base.characterMotor.velocity = Vector3.zero;
			Stinger.HitTarget(base.gameObject, base.GetTeam(), target, damageCoefficient * this.damageStat, base.RollCrit());
			this.outer.SetNextStateToMain();
		}
		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.Stun;
		}
	}
}
