namespace HouseMod2.SkillStates.Bazooka.Scepter
{
    /// <summary>
    /// The scepter bazooka's damage range from no charge to full charge, shown in its token text.
    /// </summary>
    public class BazookaFire
    {
        public static float minDamageCoefficient = 1f;
        public static float maxDamageCoefficient = 6f;
    }
}
