namespace HouseMod2.SkillStates.Bazooka
{
    /// <summary>
    /// The bazooka's damage range from no charge to full charge, shown in its token text.
    /// </summary>
    public class BazookaFire
    {
        public static float minDamageCoefficient = 0.5f;
        public static float maxDamageCoefficient = 3f;
    }
}
