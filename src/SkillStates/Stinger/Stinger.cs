using EntityStates;
using RoR2;
using UnityEngine;

namespace HouseMod2.SkillStates.Stinger
{
	/// <summary>
	/// Lunges at the tracked enemy for a short time and hits it on reaching it, then hops away
	/// through StingerExit.
	/// </summary>
	public class Stinger : BaseSkillState
	{
		public static float hopForce = 10f;
		public static float damageCoefficient = 3.5f;
		public static float duration = 0.4f;
		public static float speed = 40f;

		private CharacterBody target;
		private bool hasHit;

		public override void OnEnter()
		{
			base.OnEnter();
			target = base.GetComponent<HouseMod2.Modules.Components.HenryTracker>().GetTrackingTarget();
		}
		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (!hasHit && target)
			{
				Vector3 toTarget = target.transform.position - transform.position;
				if (toTarget.magnitude <= 2f + target.radius)
				{
					// The lunge ends on the target.
					hasHit = true;
					base.characterMotor.velocity = Vector3.zero;
					HitTarget(base.gameObject, base.GetTeam(), target, damageCoefficient * this.damageStat, base.RollCrit());
				}
				else
				{
					base.characterMotor.velocity = toTarget.normalized * speed;
				}
			}
			if (base.isAuthority && (hasHit || base.fixedAge >= duration))
			{
				this.outer.SetNextState(new StingerExit());
			}
		}
		/// <summary>
		/// A blow that lands on the target, shared by the lunge and its follow-ups.
		/// </summary>
		internal static void HitTarget(GameObject attacker, TeamIndex teamIndex, CharacterBody target, float damage, bool crit)
		{
			new BlastAttack
			{
				attacker = attacker,
				teamIndex = teamIndex,
				position = target.corePosition,
				radius = 2f,
				baseDamage = damage,
				crit = crit
			}.Fire();
		}
		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.Stun;
		}
	}
}
