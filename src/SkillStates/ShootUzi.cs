namespace HouseMod2.SkillStates
{
    /// <summary>
    /// The uzi's damage per shot, shown in its token text.
    /// </summary>
    public class ShootUzi
    {
        public static float damageCoefficient = 0.6f;
    }
}
