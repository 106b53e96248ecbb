using R2API;
using RoR2.Projectile;
using UnityEngine;

namespace HouseMod2.Modules
{
    internal static class Projectiles
    {
        /// <summary>
        /// One card of Pick-Up 52, fired by TheGame.FireCardMissile: the game's homing missile, so each card
        /// thrown into the air finds an enemy.
        /// </summary>
        internal static GameObject CardMissile;
        /// <summary>
        /// The explosive round of Roulette.
        /// </summary>
        internal static GameObject ExplosiveShot;

        internal static void RegisterProjectiles()
        {
            CardMissile = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/Projectiles/MissileProjectile"), "HouseCardMissile", true);
            ContentPacks.projectilePrefabs.Add(CardMissile);
            ExplosiveShot = CloneProjectile("HouseExplosiveShot", 6f, 80f, 2f);
        }

        // Clones the game's grenade, sets its blast radius, speed and lifetime, and lists it for the
        // content pack.
        private static GameObject CloneProjectile(string name, float blastRadius, float speed, float lifetime)
        {
            GameObject prefab = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/Projectiles/CommandoGrenadeProjectile"), name, true);
            ProjectileImpactExplosion explosion = prefab.GetComponent<ProjectileImpactExplosion>();
            explosion.blastRadius = blastRadius;
            explosion.blastDamageCoefficient = 1f;
            explosion.lifetime = lifetime;
            ProjectileSimple simple = prefab.GetComponent<ProjectileSimple>();
            simple.desiredForwardSpeed = speed;
            simple.lifetime = lifetime;
            ContentPacks.projectilePrefabs.Add(prefab);
            return prefab;
        }
    }
}
