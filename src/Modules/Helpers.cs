namespace HouseMod2.Modules
{
    internal static class Helpers
    {
        /// <summary>
        /// The note appended to a skill's description for its Ancient Scepter upgrade.
        /// </summary>
        internal static string ScepterDescription(string desc)
        {
            return "\n<color=#d299ff>SCEPTER: " + desc + "</color>";
        }
    }
}
