namespace HouseMod2.SkillStates
{
    /// <summary>
    /// Roll's values; DeckSlot's hop widens the camera from this field of view.
    /// </summary>
    public class Roll
    {
        public static float dodgeFOV = EntityStates.Commando.DodgeState.dodgeFOV;
    }
}
