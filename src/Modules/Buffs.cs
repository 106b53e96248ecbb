/*
 * Creates the Lucky 7 buff and lists it in the content pack; its icon is read from Assets, so
 * Assets.PopulateAssets must run first or the icon stays null.
 */
using RoR2;
using UnityEngine;

namespace HouseMod2.Modules
{
    internal static class Buffs
    {
        /// <summary>
        /// Jackpot's Lucky 7: its stat bonuses are added in House2Plugin's RecalculateStats hook.
        /// </summary>
        internal static BuffDef Lucky7buff;

        internal static void RegisterBuffs()
        {
            Lucky7buff = ScriptableObject.CreateInstance<BuffDef>();
            Lucky7buff.name = "HouseLucky7";
            Lucky7buff.buffColor = new Color(0f, 0.75f, .39f);
            // Not stackable, so a body holds at most one Lucky 7 at once.
            Lucky7buff.canStack = false;
            Lucky7buff.isDebuff = false;
            Lucky7buff.iconSprite = Assets.iconCardJackpot;
            ContentPacks.buffDefs.Add(Lucky7buff);
        }
    }
}
