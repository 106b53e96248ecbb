namespace HouseMod2.SkillStates.Henry.Shotgun
{
    /// <summary>
    /// The shotgun's pellets and damage per pellet, shown in its token text.
    /// </summary>
    public class BaseShotgunBlast
    {
        public static int bulletCount = 8;
        public static float damageCoefficient = 0.6f;
    }
}
