using EntityStates;
using RoR2;
using UnityEngine;

namespace HouseMod2.SkillStates.Stinger
{
	/// <summary>
	/// In the air with the target near: drives the body down and hits all around where it lands.
	/// </summary>
	public class AirSlam : BaseSkillState
	{
		public static float damageCoefficient = 4f;
		public static float slamSpeed = 50f;
		public static float radius = 6f;
		public static float maxDuration = 2f;

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (!base.isAuthority)
			{
				return;
			}
			if (base.characterMotor.isGrounded || base.fixedAge >= maxDuration)
			{
				new BlastAttack
				{
					attacker = base.gameObject,
					teamIndex = base.GetTeam(),
					position = base.transform.position,
					radius = radius,
					baseDamage = damageCoefficient * this.damageStat,
					crit = base.RollCrit()
				}.Fire();
				this.outer.SetNextStateToMain();
				return;
			}
			base.characterMotor.velocity = Vector3.down * slamSpeed;
		}
		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.Stun;
		}
	}
}
