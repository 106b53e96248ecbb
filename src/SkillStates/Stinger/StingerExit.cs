/*
 * Short exit state for the Stinger skill: it gives a small hop using Stinger's hop force, then
 * returns to main after a tenth of a second.
 */
using EntityStates;

namespace HouseMod2.SkillStates.Stinger
{
	public class StingerExit : BaseSkillState
	{
		public static float duration = 0.1f;
		public override void OnEnter()
		{
			base.OnEnter();
			// The hop is applied on entry, so it happens on every client that runs this state.
			SmallHop(base.characterMotor, Stinger.hopForce);
		}
		public override void FixedUpdate()
		{
			base.FixedUpdate();

			// Only the authority ends the state. Other clients wait for the state change to reach
			// them.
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
