/*
 * Binds the HUD and crosshair options and keeps each entry in a static field for the rest of the
 * mod to read. ReadConfig takes House2Plugin.instance's ConfigFile, so it can only run once that
 * instance is set; until it runs, every field is null.
 */
using BepInEx.Configuration;
using UnityEngine;

namespace HouseMod2.Modules
{
    /// <summary>
    /// The HUD and crosshair options, bound on the plugin's config file
    /// (BepInEx/config/com.ValroDor.HouseMod.cfg); a value set there wins over the default.
    /// </summary>
    internal static class Config
    {
        internal static ConfigEntry<bool> hudSimplified;
        internal static ConfigEntry<Vector2> hudPosition;
        internal static ConfigEntry<float> hudSize;
        internal static ConfigEntry<bool> hudCylinder;
        internal static ConfigEntry<bool> crosshairSimplified;
        internal static ConfigEntry<Vector2> crosshairPosition;
        internal static ConfigEntry<float> crosshairSize;
        internal static ConfigEntry<bool> crosshairCylinder;

        internal static void ReadConfig()
        {
            ConfigFile config = House2Plugin.instance.Config;
            hudSimplified = config.Bind("HUD", "hudSimplified", false, "Use the simplified card table, with card icons instead of card art.");
            // The default moves the table 300 units left and 150 up from the bottom-right corner,
            // with x and y as in Unity's UI.
            hudPosition = config.Bind("HUD", "hudPosition", new Vector2(-300f, 150f), "Offset of the card table from the bottom-right corner of the screen.");
            hudSize = config.Bind("HUD", "hudSize", 1f, "Scale of the card table.");
            hudCylinder = config.Bind("HUD", "hudCylinder", true, "Show the revolver cylinder on the card table.");
            crosshairSimplified = config.Bind("Crosshair", "crosshairSimplified", false, "Use the simplified cylinder crosshair.");
            // Vector2.zero leaves the crosshair exactly at the centre.
            crosshairPosition = config.Bind("Crosshair", "crosshairPosition", Vector2.zero, "Offset of the crosshair from the centre of the screen.");
            crosshairSize = config.Bind("Crosshair", "crosshairSize", 1f, "Scale of the crosshair's cylinder.");
            crosshairCylinder = config.Bind("Crosshair", "crosshairCylinder", true, "Show the revolver cylinder on the crosshair.");
        }
    }
}
