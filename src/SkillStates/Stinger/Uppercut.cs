using EntityStates;
using RoR2;
using UnityEngine;

namespace HouseMod2.SkillStates.Stinger
{
	/// <summary>
	/// On the ground with the target near: hits the target and launches it upward, with a hop of
	/// the user's own.
	/// </summary>
	public class Uppercut : BaseSkillState
	{
		public static float damageCoefficient = 3f;
		public static float launchForce = 25f;
		public static float duration = 0.4f;

		public override void OnEnter()
		{
			base.OnEnter();
			CharacterBody target = base.GetComponent<HouseMod2.Modules.Components.HenryTracker>().GetTrackingTarget();
			base.SmallHop(base.characterMotor, Stinger.hopForce);
			if (!target)
			{
				return;
			}
			Stinger.HitTarget(base.gameObject, base.GetTeam(), target, damageCoefficient * this.damageStat, base.RollCrit());
			if (target.characterMotor)
			{
				target.characterMotor.velocity.y = launchForce;
			}
		}
		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (base.isAuthority && base.fixedAge >= duration)
			{
				this.outer.SetNextStateToMain();
			}
		}
		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.Stun;
		}
	}
}
