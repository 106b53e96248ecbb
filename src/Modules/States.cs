namespace HouseMod2.Modules
{
    /// <summary>
    /// Lists every skill state of the mod for the content pack, so the game knows them.
    /// </summary>
    internal static class States
    {
        internal static void RegisterStates()
        {
            ContentPacks.entityStates.Add(typeof(SkillStates.Roulette));
            ContentPacks.entityStates.Add(typeof(SkillStates.DeckSlot));
            ContentPacks.entityStates.Add(typeof(SkillStates.Stinger.StingerEntry));
            ContentPacks.entityStates.Add(typeof(SkillStates.Stinger.Stinger));
            ContentPacks.entityStates.Add(typeof(SkillStates.Stinger.Uppercut));
            ContentPacks.entityStates.Add(typeof(SkillStates.Stinger.AirSlam));
            ContentPacks.entityStates.Add(typeof(SkillStates.Stinger.DashPunch));
            ContentPacks.entityStates.Add(typeof(SkillStates.Stinger.StingerExit));
        }
    }
}
