namespace HouseMod2.SkillStates
{
    /// <summary>
    /// The pistol's damage, shown in its token text.
    /// </summary>
    public class ShootAlt
    {
        public static float damageCoefficient = 1f;
    }
}
