namespace HouseMod2.SkillStates
{
    /// <summary>
    /// The bomb's damage, shown in its token text.
    /// </summary>
    public class ThrowBomb
    {
        public static float damageCoefficient = 8f;
    }
}
