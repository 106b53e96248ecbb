/*
 * Runs one primary shot. OnEnter asks TheGame for the next round and acts on its number at once;
 * FixedUpdate only waits out the shot's duration before returning to the main state. Numbers
 * without a case, 7 and 0 among them, do nothing, just as the blank does. All damage scales with
 * the body's damage stat through the static coefficients.
 */
using EntityStates;
using HouseMod2.Modules;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace HouseMod2.SkillStates
{
    /// <summary>
    /// The House's primary: fires the next round of the cylinder, in TheGame's hidden firing order,
    /// and does what that round's token text says. An empty chamber or a spent cylinder fires
    /// nothing.
    /// </summary>
    public class Roulette : BaseSkillState
    {
        public static float StandardShotDC = 1.5f;
        public static float BuckShotDC = 0.4f;
        public static int BuckShotCount = 8;
        public static int WoundShotCount = 2;
        public static float ExplosiveShotDC = 3f;

        public static float baseDuration = 0.5f;
        public static float range = 256f;
        // The wound round does no damage, so its procs come from a high proc coefficient.
        public static float woundProcCoefficient = 3f;

        private float duration;

        public override void OnEnter()
        {
            base.OnEnter();
            // Attack speed shortens the state; for example, at attack speed 1.25 it lasts 0.5 /
            // 1.25 = 0.4 s.
            this.duration = baseDuration / this.attackSpeedStat;
            base.characterBody.SetAimTimer(2f);
            base.PlayAnimation("Gesture, Override", "ShootGun", "ShootGun.playbackRate", this.duration);

            // The round is drawn once, in OnEnter, so its effect happens on the state's first
            // frame.
            int round = base.GetComponent<TheGame>().Bullets();
            switch (round)
            {
                case 1: //Standard
                    Shoot(1, StandardShotDC, 0f, DamageType.Generic, 1f);
                    break;
                case 2: //Buck
                    // Eight pellets at 0.4 each total 3.2 times damage if all hit, spread up to 6
                    // degrees.
                    Shoot((uint)BuckShotCount, BuckShotDC, 6f, DamageType.Generic, 1f);
                    break;
                case 3: //Wound
                    // 3 x WoundShotCount hits: plain ones, then as many that burn and as many that
                    // bleed.
                    Shoot((uint)WoundShotCount, 0f, 0f, DamageType.Generic, woundProcCoefficient);
                    Shoot((uint)WoundShotCount, 0f, 0f, DamageType.IgniteOnHit, woundProcCoefficient);
                    Shoot((uint)WoundShotCount, 0f, 0f, DamageType.BleedOnHit, woundProcCoefficient);
                    break;
                case 4: //Explosive
                    Ray aimRay = base.GetAimRay();
                    // The projectile carries 3 times damage and no force, with its crit rolled
                    // once here.
                    ProjectileManager.instance.FireProjectile(Projectiles.ExplosiveShot, aimRay.origin, Util.QuaternionSafeLookRotation(aimRay.direction), base.gameObject, this.damageStat * ExplosiveShotDC, 0f, base.RollCrit());
                    break;
                case 5: //Blank
                    break;
                case 6: //Snake
                    DamageInfo damageInfo = new DamageInfo();
                    damageInfo.attacker = base.gameObject;
                    // The shooter hurts himself for a quarter of full health, ignoring armour; at
                    // 110 full health that is 27.5. With a proc coefficient of 0, the hit triggers
                    // no procs.
                    damageInfo.damage = base.healthComponent.fullHealth * 0.25f;
                    damageInfo.damageType = DamageType.BypassArmor;
                    damageInfo.procCoefficient = 0f;
                    damageInfo.position = base.transform.position;
                    base.healthComponent.TakeDamage(damageInfo);
                    break;
                case 8: //Queen's round
                    // 1.5 × 3 = 4.5 times damage; the Ace's round below does 1.5 × 6 = 9 times.
                    Shoot(1, StandardShotDC * 3f, 0f, DamageType.Generic, 1f);
                    break;
                case 9: //Ace's round
                    Shoot(1, StandardShotDC * 6f, 0f, DamageType.Generic, 1f);
                    break;
            }
        }

        /// <summary>
        /// One BulletAttack fires all bulletCount bullets, so the whole volley shares one crit
        /// roll. With a spread of 0, every bullet flies along the aim ray.
        /// </summary>
        private void Shoot(uint bulletCount, float damageCoefficient, float spread, DamageType damageType, float procCoefficient)
        {
            Ray aimRay = base.GetAimRay();
            new BulletAttack
            {
                owner = base.gameObject,
                weapon = base.gameObject,
                origin = aimRay.origin,
                aimVector = aimRay.direction,
                bulletCount = bulletCount,
                minSpread = 0f,
                maxSpread = spread,
                damage = damageCoefficient * this.damageStat,
                damageType = damageType,
                procCoefficient = procCoefficient,
                maxDistance = range,
                radius = 0.5f,
                isCrit = base.RollCrit(),
                muzzleName = "Muzzle"
            }.Fire();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Only the authority ends the state.
            if (base.fixedAge >= this.duration && base.isAuthority)
            {
                this.outer.SetNextStateToMain();
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Once the shot starts, only a skill of Skill priority or higher can cut it short.
            return InterruptPriority.Skill;
        }
    }
}
