using RoR2;
using UnityEngine;

namespace HouseMod2.Modules
{
    internal static class ItemDisplays
    {
        /// <summary>
        /// The House's item display rule set, handed to his model. It holds no rules: where each
        /// item shows on the model is placed by hand against the art.
        /// </summary>
        internal static ItemDisplayRuleSet itemDisplayRuleSet;

        internal static void PopulateDisplays()
        {
            itemDisplayRuleSet = ScriptableObject.CreateInstance<ItemDisplayRuleSet>();
            itemDisplayRuleSet.name = "idrsHouse";
        }
    }
}
