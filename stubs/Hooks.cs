// Stand-in for the MonoMod hook namespaces (On.*) that the game's modding tools generate, which
// can't be had here. Each event wraps the game's own method: a hook added later runs outside one
// added earlier, and each hook decides whether and when to call orig.
using System.Collections.Generic;

namespace On.RoR2
{
    public static class CharacterBody
    {
        public delegate void orig_RecalculateStats(global::RoR2.CharacterBody self);
        public delegate void hook_RecalculateStats(orig_RecalculateStats orig, global::RoR2.CharacterBody self);
        static readonly List<hook_RecalculateStats> hooks = new List<hook_RecalculateStats>();
        public static event hook_RecalculateStats RecalculateStats { add => hooks.Add(value); remove => hooks.Remove(value); }

        internal static void CallRecalculateStats(global::RoR2.CharacterBody self, orig_RecalculateStats original)
        {
            orig_RecalculateStats call = original;
            foreach (hook_RecalculateStats hook in hooks.ToArray())
            {
                orig_RecalculateStats inner = call;
                call = s => hook(inner, s);
            }
            call(self);
        }
        internal static void Clear() => hooks.Clear();
    }
}

namespace On.RoR2.UI
{
    public static class HUD
    {
        public delegate void orig_Awake(global::RoR2.UI.HUD self);
        public delegate void hook_Awake(orig_Awake orig, global::RoR2.UI.HUD self);
        static readonly List<hook_Awake> hooks = new List<hook_Awake>();
        public static event hook_Awake Awake { add => hooks.Add(value); remove => hooks.Remove(value); }

        internal static void CallAwake(global::RoR2.UI.HUD self, orig_Awake original)
        {
            orig_Awake call = original;
            foreach (hook_Awake hook in hooks.ToArray())
            {
                orig_Awake inner = call;
                call = s => hook(inner, s);
            }
            call(self);
        }
        internal static void Clear() => hooks.Clear();
    }
}
