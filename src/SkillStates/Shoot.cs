namespace HouseMod2.SkillStates
{
    /// <summary>
    /// The handgun's damage, shown in its token text.
    /// </summary>
    public class Shoot
    {
        public static float damageCoefficient = 1.5f;
    }
}
