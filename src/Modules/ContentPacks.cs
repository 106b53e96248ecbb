/*
 * Collects the mod's content in static lists that the module classes fill as they build, then
 * packs it into one ContentPack. CreateContentPack copies each list once with ToArray, so anything
 * added to a list afterwards is not in the pack. It must also run before the game collects
 * providers, since that is when its handler hands this provider over. GenerateContentPackAsync
 * then copies the prepared pack into the game's output; the load and finalize steps only report
 * completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RoR2;
using RoR2.ContentManagement;
using RoR2.Skills;
using UnityEngine;

namespace HouseMod2.Modules
{
    /// <summary>
    /// Gathers what the modules made into the mod's content pack and hands it to the game as a
    /// content pack provider.
    /// </summary>
    internal class ContentPacks : IContentPackProvider
    {
        internal ContentPack contentPack = new ContentPack();
        /// <summary>
        /// The pack and the provider are identified by the plugin's unique id.
        /// </summary>
        public string identifier => House2Plugin.MODUID;

        internal static List<GameObject> bodyPrefabs = new List<GameObject>();
        internal static List<SurvivorDef> survivorDefs = new List<SurvivorDef>();
        internal static List<SkillDef> skillDefs = new List<SkillDef>();
        internal static List<SkillFamily> skillFamilies = new List<SkillFamily>();
        internal static List<Type> entityStates = new List<Type>();
        internal static List<BuffDef> buffDefs = new List<BuffDef>();
        internal static List<GameObject> projectilePrefabs = new List<GameObject>();

        public void CreateContentPack()
        {
            contentPack.identifier = identifier;
            contentPack.bodyPrefabs.Add(bodyPrefabs.ToArray());
            contentPack.survivorDefs.Add(survivorDefs.ToArray());
            contentPack.skillDefs.Add(skillDefs.ToArray());
            contentPack.skillFamilies.Add(skillFamilies.ToArray());
            contentPack.entityStateTypes.Add(entityStates.ToArray());
            contentPack.buffDefs.Add(buffDefs.ToArray());
            contentPack.projectilePrefabs.Add(projectilePrefabs.ToArray());

            // Each call adds another handler, and each handler registers this provider once more
            // when providers are collected.
            ContentManager.collectContentPackProviders += ContentManager_collectContentPackProviders;
        }

        private void ContentManager_collectContentPackProviders(ContentManager.AddContentPackProviderDelegate addContentPackProvider)
        {
            addContentPackProvider(this);
        }

        public IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args)
        {
            args.ReportProgress(1f);
            yield break;
        }

        public IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args)
        {
            // The pack is filled beforehand, so generation is a single copy that finishes in one
            // pass.
            ContentPack.Copy(contentPack, args.output);
            args.ReportProgress(1f);
            yield break;
        }

        public IEnumerator FinalizeAsync(FinalizeAsyncArgs args)
        {
            args.ReportProgress(1f);
            yield break;
        }
    }
}
