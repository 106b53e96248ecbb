// Stand-in for the game the mod is written for (its API is the namespaces RoR2 and EntityStates),
// which can't be had here. A plain replacement written from the mod's calls: bodies, masters,
// health, teams, gold, luck, items, buffs, skills and state machines, catalogs, chat, a run with
// its stage, director and managers, and bullet and blast attacks that hit the other team's bodies
// by plain geometry on a flat ground. Effects and sounds only log a line; nothing is rendered.
// Game.* are the game's own steps, for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EntityStates;
using RoR2.ContentManagement;
using RoR2.Projectile;
using RoR2.Skills;
using RoR2.UI;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

namespace RoR2
{
    public enum TeamIndex : sbyte { None = -1, Neutral, Player, Monster, Lunar, Void }
    public enum SkillSlot { None = -1, Primary, Secondary, Utility, Special }
    public enum ItemIndex { None = -1 }
    public enum EquipmentIndex { None = -1 }
    public enum BuffIndex { None = -1 }
    public enum ItemTier { Tier1, Tier2, Tier3, Lunar, Boss, NoTier }
    public enum DamageColorIndex { Default, Bleed, Heal, Item, WeakPoint }
    public enum DotIndex { None = -1, Bleed, Burn }
    [Flags]
    public enum DamageType { Generic = 0, BypassArmor = 1, IgniteOnHit = 2, BleedOnHit = 4 }

    public struct ProcChainMask { public uint mask; }

    public class DamageInfo
    {
        public GameObject attacker, inflictor;
        public bool crit;
        public float damage, procCoefficient = 1f;
        public Vector3 position, force;
        public DamageType damageType;
        public DamageColorIndex damageColorIndex;
        public DotIndex dotIndex = DotIndex.None;
        public ProcChainMask procChainMask;
    }

    public static class Language
    {
        internal static Dictionary<string, string> strings = new Dictionary<string, string>();
        public static string GetString(string token) => token != null && strings.TryGetValue(token, out string s) ? s : token;
    }

    public static class Chat
    {
        public abstract class ChatMessageBase
        {
            public abstract string ConstructChatString();
        }
        public class SubjectFormatChatMessage : ChatMessageBase
        {
            public CharacterBody subjectAsCharacterBody;
            public string baseToken;
            public override string ConstructChatString() =>
                string.Format(Language.GetString(baseToken), subjectAsCharacterBody ? subjectAsCharacterBody.GetDisplayName() : "?");
        }
        public static void AddMessage(string message) => Debug.Log("[chat] " + message);
        /// <summary>
        /// A broadcast here only logs its built string through AddMessage. The game sends the
        /// message to every client's chat.
        /// </summary>
        public static void SendBroadcastChat(ChatMessageBase message) => AddMessage(message.ConstructChatString());
    }

    public static class Util
    {
        /// <summary>
        /// In this stub any existing NetworkIdentity counts as having authority. The game also
        /// requires that the object has authority, or that it runs on the server with no client
        /// owning it.
        /// </summary>
        public static bool HasEffectiveAuthority(NetworkIdentity identity) => identity;
        public static Quaternion QuaternionSafeLookRotation(Vector3 forward) => forward == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(forward);
        /// <summary>A percent roll; luck rerolls that many times and keeps the best (or, when negative, the worst).</summary>
        public static bool CheckRoll(float percentChance, CharacterMaster master = null)
        {
            float luck = master ? master.luck : 0f;
            bool hit = UnityEngine.Random.Range(0f, 100f) < percentChance;
            for (int i = 0; i < Mathf.CeilToInt(Mathf.Abs(luck)); i++)
            {
                bool again = UnityEngine.Random.Range(0f, 100f) < percentChance;
                hit = luck > 0 ? hit || again : hit && again;
            }
            return hit;
        }
    }

    /// <summary>The xoroshiro128+ generator, seeded through splitmix64.</summary>
    public class Xoroshiro128Plus
    {
        ulong s0, s1;
        public Xoroshiro128Plus(ulong seed)
        {
            s0 = SplitMix(ref seed);
            s1 = SplitMix(ref seed);
        }
        static ulong SplitMix(ref ulong x)
        {
            ulong z = x += 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            return z ^ (z >> 31);
        }
        public ulong nextUlong
        {
            get
            {
                ulong a = s0, b = s1, result = a + b;
                b ^= a;
                s0 = (a << 24 | a >> 40) ^ b ^ (b << 16);
                s1 = b << 37 | b >> 27;
                return result;
            }
        }
        public int RangeInt(int minInclusive, int maxExclusive) => minInclusive + (int)(nextUlong % (ulong)(maxExclusive - minInclusive));
        public float nextNormalizedFloat => (nextUlong >> 40) / (float)(1UL << 24);
        public T NextElementUniform<T>(List<T> list) => list[RangeInt(0, list.Count)];
    }

    public class ItemDef : ScriptableObject
    {
        public ItemTier tier;
        public string nameToken;
        public ItemIndex itemIndex = ItemIndex.None;
    }

    public class EquipmentDef : ScriptableObject
    {
        public string nameToken, descriptionToken;
        public Sprite pickupIconSprite;
        public float cooldown = 45f;
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
    }

    public class BuffDef : ScriptableObject
    {
        public Color buffColor = Color.white;
        public bool canStack, isDebuff;
        public Sprite iconSprite;
        public BuffIndex buffIndex = BuffIndex.None;
    }

    /// <summary>The few vanilla things the mod names, and one or more items for each tier.</summary>
    public static class RoR2Content
    {
        static T Def<T>(string name, Action<T> set = null) where T : ScriptableObject, new()
        {
            var def = new T { name = name };
            set?.Invoke(def);
            return def;
        }
        public static class Items
        {
            public static ItemDef Syringe = Def<ItemDef>("Syringe", d => { d.tier = ItemTier.Tier1; d.nameToken = "ITEM_SYRINGE_NAME"; });
            public static ItemDef Hoof = Def<ItemDef>("Hoof", d => { d.tier = ItemTier.Tier1; d.nameToken = "ITEM_HOOF_NAME"; });
            public static ItemDef Feather = Def<ItemDef>("Feather", d => { d.tier = ItemTier.Tier2; d.nameToken = "ITEM_FEATHER_NAME"; });
            public static ItemDef Behemoth = Def<ItemDef>("Behemoth", d => { d.tier = ItemTier.Tier3; d.nameToken = "ITEM_BEHEMOTH_NAME"; });
            public static ItemDef Clover = Def<ItemDef>("Clover", d => { d.tier = ItemTier.Tier3; d.nameToken = "ITEM_CLOVER_NAME"; });
            public static ItemDef InvadingDoppelganger = Def<ItemDef>("InvadingDoppelganger", d => d.tier = ItemTier.NoTier);
            public static ItemDef CutHp = Def<ItemDef>("CutHp", d => d.tier = ItemTier.NoTier);
            public static ItemDef BoostDamage = Def<ItemDef>("BoostDamage", d => d.tier = ItemTier.NoTier);
            internal static ItemDef[] all = { Syringe, Hoof, Feather, Behemoth, Clover, InvadingDoppelganger, CutHp, BoostDamage };
        }
        public static class Equipment
        {
            public static EquipmentDef Fruit = Def<EquipmentDef>("Fruit", d => { d.nameToken = "EQUIPMENT_FRUIT_NAME"; d.descriptionToken = "EQUIPMENT_FRUIT_DESC"; d.cooldown = 45f; });
            public static EquipmentDef AffixPoison = Def<EquipmentDef>("AffixPoison");
            public static EquipmentDef AffixRed = Def<EquipmentDef>("AffixRed");
            internal static EquipmentDef[] all = { AffixPoison, AffixRed, Fruit };
        }
        public static class Buffs
        {
            public static BuffDef OnFire = Def<BuffDef>("OnFire", d => { d.canStack = true; d.isDebuff = true; });
            public static BuffDef Bleeding = Def<BuffDef>("Bleeding", d => { d.canStack = true; d.isDebuff = true; });
            internal static BuffDef[] all = { OnFire, Bleeding };
        }
    }

    public static class ItemCatalog
    {
        internal static List<ItemDef> defs = new List<ItemDef>();
        public static List<ItemIndex> tier1ItemList = new List<ItemIndex>();
        public static List<ItemIndex> tier2ItemList = new List<ItemIndex>();
        public static List<ItemIndex> tier3ItemList = new List<ItemIndex>();
        public static ItemDef GetItemDef(ItemIndex i) => i >= 0 && (int)i < defs.Count ? defs[(int)i] : null;
        internal static void Register(ItemDef def)
        {
            def.itemIndex = (ItemIndex)defs.Count;
            defs.Add(def);
            (def.tier == ItemTier.Tier1 ? tier1ItemList : def.tier == ItemTier.Tier2 ? tier2ItemList : def.tier == ItemTier.Tier3 ? tier3ItemList : null)?.Add(def.itemIndex);
        }
    }

    public static class EquipmentCatalog
    {
        internal static List<EquipmentDef> defs = new List<EquipmentDef>();
        public static EquipmentDef GetEquipmentDef(EquipmentIndex i) => i >= 0 && (int)i < defs.Count ? defs[(int)i] : null;
        public static EquipmentIndex FindEquipmentIndex(string name) => defs.FirstOrDefault(d => d.name == name)?.equipmentIndex ?? EquipmentIndex.None;
    }

    public static class BuffCatalog
    {
        internal static List<BuffDef> defs = new List<BuffDef>();
        public static BuffDef GetBuffDef(BuffIndex i) => i >= 0 && (int)i < defs.Count ? defs[(int)i] : null;
        public static BuffIndex FindBuffIndex(string name) => defs.FirstOrDefault(d => d.name == name)?.buffIndex ?? BuffIndex.None;
    }

    public struct PickupIndex
    {
        public int value;
        public PickupIndex(int value) { this.value = value; }
        public static readonly PickupIndex none = new PickupIndex(-1);
        public ItemIndex itemIndex => (ItemIndex)value;
    }

    public static class PickupCatalog
    {
        public static PickupIndex FindPickupIndex(ItemIndex itemIndex) => ItemCatalog.GetItemDef(itemIndex) ? new PickupIndex((int)itemIndex) : PickupIndex.none;
    }

    /// <summary>A droplet is not thrown here: it is logged with its pickup.</summary>
    public static class PickupDropletController
    {
        public static void CreatePickupDroplet(PickupIndex pickupIndex, Vector3 position, Vector3 velocity)
        {
            ItemDef def = ItemCatalog.GetItemDef(pickupIndex.itemIndex);
            Debug.Log("[droplet] " + (def ? Language.GetString(def.nameToken) + " (" + def.tier + ")" : "nothing") + " at " + position);
        }
    }

    public static class BodyCatalog
    {
        internal static List<GameObject> prefabs = new List<GameObject>();
        public static GameObject FindBodyPrefab(string bodyName) => prefabs.FirstOrDefault(p => p.name == bodyName);
    }

    public static class MasterCatalog
    {
        internal static List<GameObject> prefabs = new List<GameObject>();
        public static GameObject FindMasterPrefab(string name) => prefabs.FirstOrDefault(p => p.name == name);
    }

    public static class ProjectileCatalog
    {
        internal static List<GameObject> prefabs = new List<GameObject>();
        public static int FindProjectileIndex(string name) => prefabs.FindIndex(p => p.name == name);
    }

    public class SurvivorDef : ScriptableObject
    {
        public GameObject bodyPrefab, displayPrefab;
        public string displayNameToken, descriptionToken, outroFlavorToken, mainEndingEscapeFailureFlavorToken;
        public Color primaryColor;
        public float desiredSortPosition;
        public string cachedName { get => name; set => name = value; }
    }

    public static class SurvivorCatalog
    {
        internal static List<SurvivorDef> defs = new List<SurvivorDef>();
        public static IEnumerable<SurvivorDef> allSurvivorDefs => defs;
    }

    public class SpawnCard : ScriptableObject
    {
        public GameObject prefab;
        public int directorCreditCost;
    }

    public class DirectorCard
    {
        public SpawnCard spawnCard;
        public int cost => spawnCard.directorCreditCost;
    }

    public class ChildLocator : MonoBehaviour
    {
        /// <summary>The child below this object with that name, at any depth.</summary>
        public Transform FindChild(string childName) =>
            transform.SelfAndDescendantsOf().Skip(1).FirstOrDefault(t => t.gameObject.name == childName);
    }

    internal static class TransformWalk
    {
        internal static IEnumerable<Transform> SelfAndDescendantsOf(this Transform t)
        {
            yield return t;
            for (int i = 0; i < t.childCount; i++)
                foreach (Transform d in t.GetChild(i).SelfAndDescendantsOf()) yield return d;
        }
    }

    public class Interactor : MonoBehaviour { }
    public class CameraTargetParams : MonoBehaviour { public float fovOverride = -1f; }
    public class CharacterDirection : MonoBehaviour { public Vector3 forward = Vector3.forward; }
    public class ModelLocator : MonoBehaviour { public Transform modelTransform; }
    public class ItemDisplayRuleSet : ScriptableObject { }
    public class CallCommandOnRespawn : MonoBehaviour { }

    public class CharacterModel : MonoBehaviour
    {
        [Serializable]
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }
        public CharacterBody body;
        public RendererInfo[] baseRendererInfos = new RendererInfo[0];
        public ItemDisplayRuleSet itemDisplayRuleSet;
    }

    public class InputBankTest : MonoBehaviour
    {
        public Vector3 moveVector;
        public Vector3 aimDirection = Vector3.forward;
        public Vector3 aimOrigin => GetComponent<CharacterBody>().corePosition;
        public Ray GetAimRay() => new Ray(aimOrigin, aimDirection);
    }

    /// <summary>Moves the body by its velocity each step, with gravity, over flat ground at height 0.</summary>
    public class CharacterMotor : MonoBehaviour
    {
        public static float gravity = -30f;
        public Vector3 velocity;
        public bool isGrounded => transform.position.y <= 0.001f && velocity.y <= 0f;
        private void FixedUpdate()
        {
            if (!isGrounded) velocity.y += gravity * Time.fixedDeltaTime;
            Vector3 p = transform.position + velocity * Time.fixedDeltaTime;
            if (p.y <= 0f && velocity.y <= 0f)
            {
                p.y = 0f;
                velocity = Vector3.zero;
            }
            transform.position = p;
        }
    }

    public class TeamComponent : MonoBehaviour
    {
        static readonly Dictionary<TeamIndex, List<TeamComponent>> members = new Dictionary<TeamIndex, List<TeamComponent>>();
        [SerializeField] private TeamIndex _teamIndex = TeamIndex.None;
        bool registered;
        public TeamIndex teamIndex
        {
            get => _teamIndex;
            set { Unregister(); _teamIndex = value; Register(); }
        }
        public CharacterBody body => GetComponent<CharacterBody>();
        public static ReadOnlyCollection<TeamComponent> GetTeamMembers(TeamIndex teamIndex) =>
            new ReadOnlyCollection<TeamComponent>(members.TryGetValue(teamIndex, out var list) ? list.ToArray() : new TeamComponent[0]);
        private void Awake() => Register();
        private void OnDestroy() => Unregister();
        void Register()
        {
            if (registered || gameObject.prefab) return;
            if (!members.TryGetValue(_teamIndex, out var list)) members[_teamIndex] = list = new List<TeamComponent>();
            list.Add(this);
            registered = true;
        }
        void Unregister()
        {
            if (registered) members[_teamIndex].Remove(this);
            registered = false;
        }
        internal static void Clear() => members.Clear();
    }

    public class TeamManager : MonoBehaviour
    {
        public static TeamManager instance { get; private set; }
        private void Awake() => instance = this;
        /// <summary>Split evenly between the team's masters.</summary>
        public void GiveTeamMoney(TeamIndex teamIndex, uint money)
        {
            var masters = CharacterMaster.instances.Where(m => m && m.teamIndex == teamIndex).ToList();
            foreach (CharacterMaster m in masters) m.GiveMoney((uint)(money / masters.Count));
        }
    }

    public class Loadout
    {
        readonly Dictionary<SkillFamily, int> variants = new Dictionary<SkillFamily, int>();
        public void SetSkillVariant(SkillFamily family, int variant) => variants[family] = variant;
        public int GetSkillVariant(SkillFamily family) => variants.TryGetValue(family, out int v) ? v : (int)family.defaultVariantIndex;
    }

    public class CharacterMaster : MonoBehaviour
    {
        internal static List<CharacterMaster> instances = new List<CharacterMaster>();
        public GameObject bodyPrefab;
        public TeamIndex teamIndex = TeamIndex.Monster;
        public uint money;
        public float luck;
        public Loadout loadout = new Loadout();
        CharacterBody body;
        public Inventory inventory => GetComponent<Inventory>();
        public NetworkInstanceId netId => GetComponent<NetworkIdentity>().netId;
        private void Awake() => instances.Add(this);
        private void OnDestroy() => instances.Remove(this);

        public CharacterBody GetBody() => body ? body : null;
        public void GiveMoney(uint amount) => money += amount;

        /// <summary>Luck comes from the inventory; the body's stats are recalculated on the next step.</summary>
        public void OnInventoryChanged()
        {
            luck = inventory ? inventory.GetItemCount(RoR2Content.Items.Clover) : 0;
            if (body) body.MarkAllStatsDirty();
        }

        public CharacterBody SpawnBody(Vector3 position, Quaternion rotation)
        {
            GameObject obj = Instantiate(bodyPrefab, position, rotation);
            body = obj.GetComponent<CharacterBody>();
            body.master = this;
            body.teamComponent.teamIndex = teamIndex;
            foreach (GenericSkill skill in obj.GetComponents<GenericSkill>())
                if (skill.skillFamily) skill.SetBaseSkill(skill.skillFamily.variants[loadout.GetSkillVariant(skill.skillFamily)].skillDef);
            body.RecalculateStats();
            body.healthComponent.health = body.maxHealth;
            Debug.Log("[spawn] " + body.GetDisplayName() + " (" + teamIndex + ") at " + position);
            return body;
        }

        /// <summary>Kills the body for good: the master does not revive.</summary>
        public void TrueKill(GameObject killer)
        {
            if (body) body.healthComponent.Suicide(killer);
        }
    }

    public class CharacterBody : MonoBehaviour
    {
        public string baseNameToken, subtitleNameToken;
        public Color bodyColor = Color.white;
        public Sprite portraitIcon;
        public float baseMaxHealth = 100f, baseDamage = 12f, baseMoveSpeed = 7f, baseAttackSpeed = 1f, baseCrit = 1f, baseArmor;
        /// <summary>The body's size for the plain hit geometry.</summary>
        public float radius = 1f;
        public float maxHealth, maxShield, damage, moveSpeed, attackSpeed, crit, armor;
        public CharacterMaster master { get; internal set; }
        readonly Dictionary<BuffIndex, int> buffs = new Dictionary<BuffIndex, int>();
        readonly List<KeyValuePair<BuffIndex, float>> timedBuffs = new List<KeyValuePair<BuffIndex, float>>();
        bool statsDirty = true;
        float aimTimer;

        public Inventory inventory => master ? master.inventory : null;
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public SkillLocator skillLocator => GetComponent<SkillLocator>();
        public EquipmentSlot equipmentSlot => GetComponent<EquipmentSlot>();
        public NetworkIdentity networkIdentity => GetComponent<NetworkIdentity>();
        public TeamComponent teamComponent => GetComponent<TeamComponent>();
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        public InputBankTest inputBank => GetComponent<InputBankTest>();
        public Vector3 corePosition => transform.position + Vector3.up;
        public Vector3 footPosition => transform.position;
        public string GetDisplayName() => Language.GetString(baseNameToken);

        public void MarkAllStatsDirty() => statsDirty = true;
        public bool HasBuff(BuffDef def) => def && HasBuff(def.buffIndex);
        public bool HasBuff(BuffIndex index) => GetBuffCount(index) > 0;
        public int GetBuffCount(BuffIndex index) => buffs.TryGetValue(index, out int n) ? n : 0;
        public void AddBuff(BuffDef def)
        {
            if (!def || def.buffIndex == BuffIndex.None) return;
            buffs[def.buffIndex] = def.canStack ? GetBuffCount(def.buffIndex) + 1 : 1;
            statsDirty = true;
        }
        public void RemoveBuff(BuffIndex index)
        {
            if (GetBuffCount(index) > 0) buffs[index]--;
            statsDirty = true;
        }
        /// <summary>A stacking buff gets one more stack with its own timer; a single one has its timer refreshed.</summary>
        public void AddTimedBuff(BuffDef def, float duration)
        {
            if (!def || def.buffIndex == BuffIndex.None) return;
            if (!def.canStack && HasBuff(def))
            {
                int i = timedBuffs.FindIndex(p => p.Key == def.buffIndex);
                if (i >= 0) timedBuffs[i] = new KeyValuePair<BuffIndex, float>(def.buffIndex, Mathf.Max(timedBuffs[i].Value, duration));
                return;
            }
            AddBuff(def);
            timedBuffs.Add(new KeyValuePair<BuffIndex, float>(def.buffIndex, duration));
        }
        public void SetAimTimer(float duration) => aimTimer = duration;

        public void RecalculateStats() => On.RoR2.CharacterBody.CallRecalculateStats(this, RecalculateStatsCore);

        /// <summary>
        /// Only CutHp and BoostDamage change the stats here, and the rest are copied from the base
        /// values. Example: baseMaxHealth 110 with two CutHp gives 110 / 3 ≈ 36.7. The game also
        /// adds level growth and the stat effects of held items, such as Syringe's attack speed and
        /// Hoof's move speed, which this stub ignores.
        /// </summary>
        void RecalculateStatsCore(CharacterBody self)
        {
            statsDirty = false;
            Inventory inv = inventory;
            int cut = inv ? inv.GetItemCount(RoR2Content.Items.CutHp) : 0;
            int boost = inv ? inv.GetItemCount(RoR2Content.Items.BoostDamage) : 0;
            maxHealth = baseMaxHealth / (1 + cut);
            damage = baseDamage * (1f + 0.1f * boost);
            moveSpeed = baseMoveSpeed;
            attackSpeed = baseAttackSpeed;
            crit = baseCrit;
            armor = baseArmor;
            HealthComponent hc = healthComponent;
            if (hc && hc.health > maxHealth) hc.health = maxHealth;
        }

        private void FixedUpdate()
        {
            aimTimer -= Time.fixedDeltaTime;
            for (int i = timedBuffs.Count - 1; i >= 0; i--)
            {
                float left = timedBuffs[i].Value - Time.fixedDeltaTime;
                if (left <= 0f)
                {
                    RemoveBuff(timedBuffs[i].Key);
                    timedBuffs.RemoveAt(i);
                }
                else timedBuffs[i] = new KeyValuePair<BuffIndex, float>(timedBuffs[i].Key, left);
            }
            if (statsDirty) RecalculateStats();
        }
    }

    public class HealthComponent : MonoBehaviour
    {
        public float health, shield;
        bool dead;
        public bool alive => !dead;
        public CharacterBody body => GetComponent<CharacterBody>();
        public float fullHealth => body.maxHealth;
        public float fullShield => body.maxShield;
        public float fullCombinedHealth => fullHealth + fullShield;

        public float Heal(float amount, ProcChainMask procChainMask, bool nonRegen = true)
        {
            if (!alive || amount <= 0f) return 0f;
            float before = health;
            health = Mathf.Min(health + amount, fullHealth);
            Debug.Log("[heal] " + body.GetDisplayName() + " healed " + (health - before).ToString("F1"));
            return health - before;
        }

        /// <summary>
        /// The stub applies no knockback from damageInfo.force, unlike the game, which pushes the
        /// victim's motor. Crits always double the damage here, and procCoefficient is never read.
        /// </summary>
        public void TakeDamage(DamageInfo damageInfo)
        {
            if (!alive) return;
            float d = damageInfo.damage * (damageInfo.crit ? 2f : 1f);
            float armor = body.armor;
            if ((damageInfo.damageType & DamageType.BypassArmor) == 0 && armor != 0f)
                d *= armor > 0f ? 100f / (100f + armor) : 2f - 100f / (100f - armor);
            float fromShield = Mathf.Min(shield, d);
            shield -= fromShield;
            health -= d - fromShield;
            if (damageInfo.dotIndex == DotIndex.None)
                Debug.Log("[damage] " + body.GetDisplayName() + " took " + d.ToString("F1") + " from " + Name(damageInfo.attacker) + ", health " + Mathf.Max(health, 0).ToString("F0") + "/" + fullHealth.ToString("F0"));
            if ((damageInfo.damageType & DamageType.IgniteOnHit) != 0) DotController.InflictDot(gameObject, damageInfo.attacker, DotIndex.Burn, 4f, 0.5f);
            if ((damageInfo.damageType & DamageType.BleedOnHit) != 0) DotController.InflictDot(gameObject, damageInfo.attacker, DotIndex.Bleed, 3f, 0.8f);
            if (health <= 0f) Die(damageInfo.attacker);
        }

        public void Suicide(GameObject killerOverride = null, GameObject inflictorOverride = null, DamageType damageType = DamageType.Generic)
        {
            if (alive) Die(killerOverride);
        }

        void Die(GameObject killer)
        {
            dead = true;
            health = 0f;
            Debug.Log("[death] " + body.GetDisplayName() + " killed by " + Name(killer));
            Destroy(gameObject);
        }

        static string Name(GameObject o)
        {
            CharacterBody b = o ? o.GetComponent<CharacterBody>() : null;
            return b ? b.GetDisplayName() : o ? o.name : "the world";
        }
    }

    /// <summary>Damage over time: each dot deals its share of the attacker's damage every 0.25 s.</summary>
    public class DotController : MonoBehaviour
    {
        class Dot { public DotIndex index; public GameObject attacker; public float perTick, timeLeft; }
        readonly List<Dot> dots = new List<Dot>();
        float tick;
        public static void InflictDot(GameObject victim, GameObject attacker, DotIndex dotIndex, float duration, float damageMultiplier)
        {
            DotController dc = victim.GetComponent<DotController>() ?? victim.AddComponent<DotController>();
            CharacterBody a = attacker ? attacker.GetComponent<CharacterBody>() : null;
            dc.dots.Add(new Dot { index = dotIndex, attacker = attacker, perTick = (a ? a.damage : 0f) * damageMultiplier * 0.25f, timeLeft = duration });
            Debug.Log("[dot] " + dotIndex + " on " + victim.GetComponent<CharacterBody>().GetDisplayName());
        }
        private void FixedUpdate()
        {
            tick += Time.fixedDeltaTime;
            if (tick < 0.25f) return;
            tick -= 0.25f;
            foreach (Dot d in dots.ToArray())
            {
                GetComponent<HealthComponent>().TakeDamage(new DamageInfo { attacker = d.attacker, damage = d.perTick, procCoefficient = 0f, dotIndex = d.index });
                if ((d.timeLeft -= 0.25f) <= 0f) dots.Remove(d);
            }
        }
    }

    public class Inventory : MonoBehaviour
    {
        readonly Dictionary<ItemIndex, int> stacks = new Dictionary<ItemIndex, int>();
        public EquipmentIndex currentEquipmentIndex = EquipmentIndex.None;
        public int GetItemCount(ItemIndex i) => stacks.TryGetValue(i, out int n) ? n : 0;
        public int GetItemCount(ItemDef def) => GetItemCount(def.itemIndex);
        public void GiveItem(ItemIndex i, int count = 1)
        {
            if (i == ItemIndex.None) return;
            stacks[i] = GetItemCount(i) + count;
            Changed();
        }
        public void GiveItem(ItemDef def, int count = 1) => GiveItem(def.itemIndex, count);
        public void SetEquipmentIndex(EquipmentIndex i)
        {
            currentEquipmentIndex = i;
            Changed();
        }
        public void GiveEquipmentString(string equipmentString) => SetEquipmentIndex(EquipmentCatalog.FindEquipmentIndex(equipmentString));

        /// <summary>Every tier's items become one stack of one of the tier's items held, picked by rng.</summary>
        public void ShrineRestackInventory(Xoroshiro128Plus rng)
        {
            foreach (var tier in stacks.Where(p => p.Value > 0).GroupBy(p => ItemCatalog.GetItemDef(p.Key).tier).Where(g => g.Key != ItemTier.NoTier).ToList())
            {
                List<ItemIndex> held = tier.Select(p => p.Key).OrderBy(i => i).ToList();
                int total = tier.Sum(p => p.Value);
                foreach (ItemIndex i in held) stacks[i] = 0;
                stacks[rng.NextElementUniform(held)] = total;
            }
            Changed();
        }

        void Changed()
        {
            CharacterMaster master = GetComponent<CharacterMaster>();
            if (master) master.OnInventoryChanged();
        }
    }

    public class EquipmentSlot : MonoBehaviour
    {
        public byte stock;
        public float cooldownTimer = Mathf.Infinity;
        EquipmentIndex held = EquipmentIndex.None;
        public EquipmentIndex equipmentIndex
        {
            get { Inventory inv = GetComponent<CharacterBody>().inventory; return inv ? inv.currentEquipmentIndex : EquipmentIndex.None; }
        }
        /// <summary>
        /// Using equipment here only spends its stock, starts the cooldown and logs the name. The
        /// game also performs the equipment's effect, so Foreign Fruit heals nothing in this stub.
        /// </summary>
        public bool ExecuteIfReady()
        {
            EquipmentDef def = EquipmentCatalog.GetEquipmentDef(equipmentIndex);
            if (!def || stock == 0) return false;
            stock--;
            cooldownTimer = def.cooldown;
            Debug.Log("[equipment] " + Language.GetString(def.nameToken) + " used");
            return true;
        }
        private void FixedUpdate()
        {
            if (equipmentIndex != held)
            {
                held = equipmentIndex;
                stock = (byte)(held == EquipmentIndex.None ? 0 : 1);
                cooldownTimer = Mathf.Infinity;
            }
            if (held != EquipmentIndex.None && stock == 0 && (cooldownTimer -= Time.fixedDeltaTime) <= 0f)
            {
                stock = 1;
                cooldownTimer = Mathf.Infinity;
            }
        }
    }

    public class GenericSkill : MonoBehaviour
    {
        public SkillFamily _skillFamily;
        public string skillName;
        public SkillFamily skillFamily => _skillFamily;
        public SkillDef skillDef { get; private set; }
        public int stock;
        float rechargeStopwatch;
        public EntityStateMachine stateMachine { get; private set; }
        public int maxStock => skillDef ? skillDef.baseMaxStock : 1;
        public float cooldownRemaining => stock >= maxStock ? 0f : skillDef.baseRechargeInterval - rechargeStopwatch;

        private void Awake()
        {
            if (skillFamily) SetBaseSkill(skillFamily.defaultSkillDef);
        }

        public void SetBaseSkill(SkillDef def)
        {
            skillDef = def;
            stock = maxStock;
            rechargeStopwatch = 0f;
            stateMachine = EntityStateMachine.FindByCustomName(gameObject, def.activationStateMachineName);
        }

        public void AddOneStock() => stock = Mathf.Min(stock + 1, maxStock);

        public bool ExecuteIfReady()
        {
            if (!skillDef || stock < skillDef.requiredStock || !stateMachine || !stateMachine.CanInterruptState(skillDef.interruptPriority)) return false;
            stock -= skillDef.stockToConsume;
            stateMachine.SetInterruptState(skillDef.InstantiateNextState(this), skillDef.interruptPriority);
            return true;
        }

        private void FixedUpdate()
        {
            if (!skillDef || stock >= maxStock) return;
            rechargeStopwatch += Time.fixedDeltaTime;
            if (rechargeStopwatch >= skillDef.baseRechargeInterval)
            {
                stock = Mathf.Min(stock + skillDef.rechargeStock, maxStock);
                rechargeStopwatch = 0f;
            }
        }
    }

    public class SkillLocator : MonoBehaviour
    {
        [Serializable]
        public struct PassiveSkill
        {
            public bool enabled;
            public string skillNameToken, skillDescriptionToken, keywordToken;
            public Sprite icon;
        }
        public GenericSkill primary, secondary, utility, special;
        public PassiveSkill passiveSkill;
        public GenericSkill GetSkill(SkillSlot slot) =>
            slot == SkillSlot.Primary ? primary : slot == SkillSlot.Secondary ? secondary : slot == SkillSlot.Utility ? utility : slot == SkillSlot.Special ? special : null;
        public SkillSlot FindSkillSlot(GenericSkill skill) =>
            !skill ? SkillSlot.None : skill == primary ? SkillSlot.Primary : skill == secondary ? SkillSlot.Secondary : skill == utility ? SkillSlot.Utility : skill == special ? SkillSlot.Special : SkillSlot.None;
    }

    [Serializable]
    public struct SerializableEntityStateType
    {
        public Type stateType;
        public SerializableEntityStateType(Type stateType) { this.stateType = stateType; }
    }

    public class EntityStateMachine : MonoBehaviour
    {
        public string customName;
        public SerializableEntityStateType initialStateType, mainStateType;
        public EntityState state { get; private set; }
        EntityState nextState;

        public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName) =>
            gameObject.GetComponents<EntityStateMachine>().FirstOrDefault(m => m.customName == customName);

        public void SetNextState(EntityState newNextState) => nextState = newNextState;
        public void SetNextStateToMain() => SetNextState(Create(mainStateType));
        public bool CanInterruptState(InterruptPriority priority)
        {
            EntityState current = nextState ?? state;
            return current == null || current.GetMinimumInterruptPriority() <= priority;
        }
        public bool SetInterruptState(EntityState newState, InterruptPriority priority)
        {
            if (!CanInterruptState(priority)) return false;
            SetNextState(newState);
            return true;
        }
        public bool IsInMainState() => state != null && nextState == null && state.GetType() == mainStateType.stateType;

        public void SetState(EntityState newState)
        {
            nextState = null;
            newState.outer = this;
            state?.OnExit();
            state = newState;
            state.OnEnter();
        }

        static EntityState Create(SerializableEntityStateType type) => (EntityState)Activator.CreateInstance(type.stateType);

        private void Start()
        {
            if (state == null) SetState(nextState ?? Create(initialStateType));
        }
        private void FixedUpdate()
        {
            if (nextState != null) SetState(nextState);
            state?.FixedUpdate();
        }
        private void OnDestroy() => state?.OnExit();
    }

    public class NetworkUser : MonoBehaviour
    {
        static readonly List<NetworkUser> instancesList = new List<NetworkUser>();
        public static ReadOnlyCollection<NetworkUser> readOnlyInstancesList => instancesList.AsReadOnly();
        public CharacterMaster master;
        private void Awake() => instancesList.Add(this);
        private void OnDestroy() => instancesList.Remove(this);
    }

    public class Run : MonoBehaviour
    {
        public struct RunStopwatch { public bool isPaused; }
        public static Run instance { get; private set; }
        public float difficultyCoefficient = 1f;
        public ulong seed;
        public Xoroshiro128Plus treasureRng, stageRng;
        public RunStopwatch runStopwatch;
        private void Awake()
        {
            instance = this;
            seed = (ulong)DateTime.UtcNow.Ticks;
            treasureRng = new Xoroshiro128Plus(seed ^ 1);
            stageRng = new Xoroshiro128Plus(seed ^ 2);
        }
        public int GetDifficultyScaledCost(int baseCost) => (int)(baseCost * Mathf.Pow(difficultyCoefficient, 1.25f));
    }

    public class Stage : MonoBehaviour
    {
        public static Stage instance { get; private set; }
        public float entryDifficultyCoefficient = 1f;
        private void Awake() => instance = this;
    }

    public class CombatDirector : MonoBehaviour
    {
        public static List<CombatDirector> instancesList = new List<CombatDirector>();
        public List<DirectorCard> monsterCards = new List<DirectorCard>();
        public Xoroshiro128Plus rng = new Xoroshiro128Plus((ulong)DateTime.UtcNow.Ticks);
        private void Awake() => instancesList.Add(this);
        private void OnDestroy() => instancesList.Remove(this);

        public DirectorCard SelectMonsterCardForCombatShrine(float monsterCredit)
        {
            var affordable = monsterCards.Where(c => c.cost <= monsterCredit).ToList();
            return affordable.Count == 0 ? null : rng.NextElementUniform(affordable);
        }

        /// <summary>Spends the credit on as many of the card's monsters as it buys, around the activator.</summary>
        public void CombatShrineActivation(Interactor interactor, float monsterCredit, DirectorCard chosenDirectorCard)
        {
            if (chosenDirectorCard == null) return;
            int count = Mathf.Max(1, (int)(monsterCredit / chosenDirectorCard.cost));
            Vector3 centre = interactor ? interactor.transform.position : Vector3.zero;
            Debug.Log("[director] combat shrine: " + count + " x " + chosenDirectorCard.spawnCard.prefab.name);
            for (int i = 0; i < count; i++)
            {
                float angle = rng.nextNormalizedFloat * 2f * Mathf.PI;
                Instantiate(chosenDirectorCard.spawnCard.prefab).GetComponent<CharacterMaster>()
                    .SpawnBody(centre + new Vector3((float)Math.Cos(angle), 0f, (float)Math.Sin(angle)) * 10f, Quaternion.identity);
            }
        }
    }

    public class EffectData
    {
        public Vector3 origin;
        public Quaternion rotation;
        public float scale = 1f;
        public Color32 color;
    }

    public static class EffectManager
    {
        /// <summary>
        /// This does nothing in the stub. The game spawns the effect at the body's child with the
        /// muzzle name.
        /// </summary>
        public static void SimpleMuzzleFlash(GameObject effectPrefab, GameObject obj, string muzzleName, bool transmit) { }
        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit) =>
            Debug.Log("[effect] " + (effectPrefab ? effectPrefab.name : "none") + " at " + effectData.origin);
    }

    internal static class Hits
    {
        /// <summary>The living bodies that an attack of this team may hit: every other team's.</summary>
        internal static IEnumerable<CharacterBody> Targets(TeamIndex attackerTeam, GameObject attacker) =>
            Enum.GetValues(typeof(TeamIndex)).Cast<TeamIndex>().Where(t => t == TeamIndex.None || t != attackerTeam)
                .SelectMany(t => TeamComponent.GetTeamMembers(t)).Select(t => t.body)
                .Where(b => b && b.healthComponent.alive && b.gameObject != attacker);

        internal static TeamIndex TeamOf(GameObject o)
        {
            TeamComponent t = o ? o.GetComponent<TeamComponent>() : null;
            return t ? t.teamIndex : TeamIndex.None;
        }
    }

    public class BulletAttack
    {
        public GameObject owner, weapon, tracerEffectPrefab, hitEffectPrefab;
        public Vector3 origin, aimVector;
        public float minSpread, maxSpread, damage, force, procCoefficient = 1f, radius, maxDistance = 200f;
        public uint bulletCount = 1;
        public bool isCrit;
        public string muzzleName;
        public DamageType damageType;
        public DamageColorIndex damageColorIndex;

        /// <summary>Each bullet, spread at random between min and max degrees, hits the nearest body its ray passes through.</summary>
        public void Fire()
        {
            TeamIndex team = Hits.TeamOf(owner);
            for (int i = 0; i < bulletCount; i++)
            {
                Vector3 dir = aimVector.normalized;
                float spread = UnityEngine.Random.Range(minSpread, maxSpread);
                if (spread > 0f)
                    dir = (dir + Vector3.ProjectOnPlane(UnityEngine.Random.insideUnitSphere, dir).normalized * (float)Math.Tan(spread * Mathf.Deg2Rad)).normalized;
                CharacterBody hit = null;
                float nearest = maxDistance;
                foreach (CharacterBody b in Hits.Targets(team, owner))
                {
                    Vector3 to = b.corePosition - origin;
                    float along = Vector3.Dot(to, dir);
                    if (along < 0f || along > nearest || (to - dir * along).magnitude > b.radius + radius) continue;
                    hit = b;
                    nearest = along;
                }
                if (hit)
                    hit.healthComponent.TakeDamage(new DamageInfo { attacker = owner, inflictor = owner, damage = damage, crit = isCrit, damageType = damageType, procCoefficient = procCoefficient, damageColorIndex = damageColorIndex, position = origin + dir * nearest });
            }
        }
    }

    public class BlastAttack
    {
        public enum FalloffModel { None, Linear }
        public struct Result { public int hitCount; }
        public GameObject attacker, inflictor;
        public TeamIndex teamIndex;
        public Vector3 position;
        public float radius, baseDamage, baseForce, procCoefficient = 1f;
        public bool crit;
        public DamageType damageType;
        public FalloffModel falloffModel;

        /// <summary>Hits every body of another team within the radius; a team of None hits every team.</summary>
        public Result Fire()
        {
            // falloffModel and baseForce are ignored here: every body in range takes the full
            // baseDamage and no push. The game reduces damage with distance under the Linear model
            // and applies force.
            var hits = Hits.Targets(teamIndex, attacker).Where(b =>
                Mathf.Min(Vector3.Distance(b.corePosition, position), Vector3.Distance(b.footPosition, position)) <= radius + b.radius).ToList();
            foreach (CharacterBody b in hits)
                b.healthComponent.TakeDamage(new DamageInfo { attacker = attacker, inflictor = inflictor, damage = baseDamage, crit = crit, damageType = damageType, procCoefficient = procCoefficient, position = position });
            return new Result { hitCount = hits.Count };
        }
    }

    /// <summary>Drops its waves at random places near the living bodies: a blast of the owner's damage each 0.5 s.</summary>
    public class MeteorStormController : MonoBehaviour
    {
        public GameObject owner;
        public float ownerDamage, blastDamageCoefficient = 6f, blastRadius = 8f, waveInterval = 0.5f;
        public bool isCrit;
        public int waveCount;
        float timer;
        int waves;
        private void Start() => Debug.Log("[meteor] storm of " + waveCount + " waves");
        private void FixedUpdate()
        {
            if ((timer -= Time.fixedDeltaTime) > 0f) return;
            timer = waveInterval;
            var bodies = Hits.Targets(TeamIndex.None, null).ToList();
            if (bodies.Count > 0)
            {
                Vector3 at = bodies[UnityEngine.Random.Range(0, bodies.Count)].footPosition + new Vector3(UnityEngine.Random.Range(-15f, 15f), 0f, UnityEngine.Random.Range(-15f, 15f));
                new BlastAttack { attacker = owner, teamIndex = TeamIndex.None, position = at, radius = blastRadius, baseDamage = ownerDamage * blastDamageCoefficient, crit = isCrit }.Fire();
            }
            if (++waves >= waveCount) Destroy(gameObject);
        }
    }

    /// <summary>The game's steps, as the example and the tests take them.</summary>
    public static class Game
    {
        public static CharacterMaster localMaster { get; private set; }
        public static HUD hud { get; private set; }
        static readonly List<IContentPackProvider> providers = new List<IContentPackProvider>();

        /// <summary>The game starts: a clean engine, the vanilla content, and no plugin loaded yet.</summary>
        public static void Boot()
        {
            Engine.Reset();
            Resources.assets.Clear();
            Language.strings.Clear();
            BepInEx.Bootstrap.Chainloader.PluginInfos.Clear();
            On.RoR2.CharacterBody.Clear();
            On.RoR2.UI.HUD.Clear();
            R2API.Networking.NetworkingAPI.messageTypes.Clear();
            ContentManager.Clear();
            TeamComponent.Clear();
            foreach (var pair in new Dictionary<string, string> {
                ["ITEM_SYRINGE_NAME"] = "Soldier's Syringe", ["ITEM_HOOF_NAME"] = "Paul's Goat Hoof", ["ITEM_FEATHER_NAME"] = "Hopoo Feather",
                ["ITEM_BEHEMOTH_NAME"] = "Brilliant Behemoth", ["ITEM_CLOVER_NAME"] = "57 Leaf Clover", ["EQUIPMENT_FRUIT_NAME"] = "Foreign Fruit",
                ["EQUIPMENT_FRUIT_DESC"] = "Heal on use.", ["LEMURIAN_BODY_NAME"] = "Lemurian", ["ELECTRICWORM_BODY_NAME"] = "Overloading Worm",
                ["BROTHER_BODY_NAME"] = "Mithrix", ["COMMANDO_BODY_NAME"] = "Commando", ["SHRINE_RESTACK_USE_MESSAGE"] = "{0} restacked their inventory." })
                Language.strings[pair.Key] = pair.Value;
            Resources.assets["Prefabs/CharacterBodies/CommandoBody"] = Body("CommandoBody", "COMMANDO_BODY_NAME", 110f, 12f);
            Resources.assets["Prefabs/Projectiles/CommandoGrenadeProjectile"] = Prefab("CommandoGrenadeProjectile", typeof(NetworkIdentity), typeof(ProjectileController), typeof(ProjectileDamage), typeof(ProjectileSimple), typeof(ProjectileImpactExplosion));
            Resources.assets["Prefabs/Projectiles/MissileProjectile"] = Prefab("MissileProjectile", typeof(NetworkIdentity), typeof(ProjectileController), typeof(ProjectileDamage), typeof(MissileController), typeof(ProjectileImpactExplosion));
            Resources.assets["Prefabs/Effects/ShrineUseEffect"] = Prefab("ShrineUseEffect");
            Resources.assets["Prefabs/NetworkedObjects/MeteorStorm"] = Prefab("MeteorStorm", typeof(NetworkIdentity), typeof(MeteorStormController));
            Master("LemurianMaster", Body("LemurianBody", "LEMURIAN_BODY_NAME", 80f, 11f));
            Master("ElectricWormMaster", Body("ElectricWormBody", "ELECTRICWORM_BODY_NAME", 2400f, 20f));
            Master("BrotherHurtMaster", Body("BrotherHurtBody", "BROTHER_BODY_NAME", 1400f, 16f));
        }

        static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name, true);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        static GameObject Body(string name, string token, float health, float damage)
        {
            GameObject go = Prefab(name, typeof(NetworkIdentity), typeof(CharacterBody), typeof(HealthComponent), typeof(TeamComponent), typeof(SkillLocator),
                typeof(InputBankTest), typeof(CharacterDirection), typeof(CameraTargetParams), typeof(EquipmentSlot), typeof(Interactor), typeof(ModelLocator));
            CharacterBody body = go.GetComponent<CharacterBody>();
            body.baseNameToken = token;
            body.baseMaxHealth = health;
            body.baseDamage = damage;
            var main = go.AddComponent<EntityStateMachine>();
            main.customName = "Body";
            main.initialStateType = main.mainStateType = new SerializableEntityStateType(typeof(GenericCharacterMain));
            var weapon = go.AddComponent<EntityStateMachine>();
            weapon.customName = "Weapon";
            weapon.initialStateType = weapon.mainStateType = new SerializableEntityStateType(typeof(Idle));
            go.AddComponent<CharacterMotor>();
            Resources.assets["Prefabs/CharacterBodies/" + name] = go;
            return go;
        }

        static void Master(string name, GameObject body)
        {
            GameObject go = Prefab(name, typeof(NetworkIdentity), typeof(CharacterMaster), typeof(Inventory));
            go.GetComponent<CharacterMaster>().bodyPrefab = body;
            Resources.assets["Prefabs/CharacterMasters/" + name] = go;
        }

        /// <summary>Collects the content pack providers and fills the catalogs with the vanilla content and theirs.</summary>
        public static void LoadContent()
        {
            providers.Clear();
            ContentManager.Collect(providers.Add);
            var packs = new List<ContentPack>();
            foreach (IContentPackProvider provider in providers)
            {
                var output = new ContentPack();
                Drain(provider.LoadStaticContentAsync(new LoadStaticContentAsyncArgs()));
                Drain(provider.GenerateContentPackAsync(new GetContentPackAsyncArgs { output = output }));
                Drain(provider.FinalizeAsync(new FinalizeAsyncArgs()));
                packs.Add(output);
            }
            ContentManager.allLoadedContentPacks = packs;
            ItemCatalog.defs.Clear();
            ItemCatalog.tier1ItemList.Clear();
            ItemCatalog.tier2ItemList.Clear();
            ItemCatalog.tier3ItemList.Clear();
            foreach (ItemDef d in RoR2Content.Items.all) ItemCatalog.Register(d);
            EquipmentCatalog.defs.Clear();
            foreach (EquipmentDef d in RoR2Content.Equipment.all)
            {
                d.equipmentIndex = (EquipmentIndex)EquipmentCatalog.defs.Count;
                EquipmentCatalog.defs.Add(d);
            }
            BuffCatalog.defs.Clear();
            foreach (BuffDef d in RoR2Content.Buffs.all.Concat(packs.SelectMany(p => p.buffDefs)))
            {
                d.buffIndex = (BuffIndex)BuffCatalog.defs.Count;
                BuffCatalog.defs.Add(d);
            }
            BodyCatalog.prefabs = Resources.assets.Where(a => a.Key.StartsWith("Prefabs/CharacterBodies/")).Select(a => (GameObject)a.Value).Concat(packs.SelectMany(p => p.bodyPrefabs)).ToList();
            MasterCatalog.prefabs = Resources.assets.Where(a => a.Key.StartsWith("Prefabs/CharacterMasters/")).Select(a => (GameObject)a.Value).Concat(packs.SelectMany(p => p.masterPrefabs)).ToList();
            ProjectileCatalog.prefabs = Resources.assets.Where(a => a.Key.StartsWith("Prefabs/Projectiles/")).Select(a => (GameObject)a.Value).Concat(packs.SelectMany(p => p.projectilePrefabs)).ToList();
            SurvivorCatalog.defs = packs.SelectMany(p => p.survivorDefs).ToList();
            SkillCatalog.skillDefs = packs.SelectMany(p => p.skillDefs).ToList();
            SkillCatalog.skillFamilies = packs.SelectMany(p => p.skillFamilies).ToList();
        }

        static void Drain(IEnumerator e)
        {
            while (e.MoveNext()) if (e.Current is IEnumerator inner) Drain(inner);
        }

        /// <summary>A new run on a new stage, with one local player whose master spawns bodies of that prefab.</summary>
        public static CharacterMaster StartRun(GameObject bodyPrefab)
        {
            Engine.ClearScene();
            var run = new GameObject("Run");
            run.AddComponent<NetworkIdentity>();
            run.AddComponent<Run>();
            run.AddComponent<TeamManager>();
            run.AddComponent<ProjectileManager>();
            var stage = new GameObject("Stage");
            stage.AddComponent<Stage>();
            var director = stage.AddComponent<CombatDirector>();
            director.monsterCards.Add(new DirectorCard { spawnCard = new SpawnCard { name = "cscLemurian", prefab = MasterCatalog.FindMasterPrefab("LemurianMaster"), directorCreditCost = 30 } });
            var player = new GameObject("PlayerMaster");
            player.AddComponent<NetworkIdentity>();
            player.AddComponent<Inventory>();
            localMaster = player.AddComponent<CharacterMaster>();
            localMaster.teamIndex = TeamIndex.Player;
            localMaster.bodyPrefab = bodyPrefab;
            player.AddComponent<NetworkUser>().master = localMaster;
            hud = null;
            return localMaster;
        }

        /// <summary>The game's HUD wakes, with its vanilla MainUIArea/SpringCanvas/BottomRightCluster.</summary>
        public static HUD WakeHud()
        {
            var go = new GameObject("HUDSimple");
            go.AddComponent<RectTransform>();
            return hud = go.AddComponent<HUD>();
        }

        public static CharacterBody SpawnPlayer() => localMaster.SpawnBody(Vector3.zero, Quaternion.identity);

        public static CharacterBody SpawnMonster(string masterName, Vector3 position)
        {
            GameObject master = Object.Instantiate(MasterCatalog.FindMasterPrefab(masterName));
            NetworkServer.Spawn(master);
            return master.GetComponent<CharacterMaster>().SpawnBody(position, Quaternion.LookRotation(-position));
        }

        /// <summary>The player presses the skill in that slot.</summary>
        public static bool Press(CharacterBody body, SkillSlot slot) => body.skillLocator.GetSkill(slot).ExecuteIfReady();
    }
}

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject
    {
        public string skillName, skillNameToken, skillDescriptionToken;
        public string[] keywordTokens = new string[0];
        public Sprite icon;
        public SerializableEntityStateType activationState;
        public string activationStateMachineName;
        public float baseRechargeInterval = 1f;
        public int baseMaxStock = 1, rechargeStock = 1, requiredStock = 1, stockToConsume = 1;
        public InterruptPriority interruptPriority = InterruptPriority.Any;

        public EntityState InstantiateNextState(GenericSkill skillSlot)
        {
            var state = (EntityState)Activator.CreateInstance(activationState.stateType);
            if (state is BaseSkillState skillState) skillState.activatorSkillSlot = skillSlot;
            return state;
        }
    }

    public class SkillFamily : ScriptableObject
    {
        [Serializable]
        public struct Variant
        {
            public SkillDef skillDef;
        }
        public Variant[] variants = new Variant[0];
        public uint defaultVariantIndex;
        public SkillDef defaultSkillDef => variants[defaultVariantIndex].skillDef;
    }

    public static class SkillCatalog
    {
        internal static List<SkillDef> skillDefs = new List<SkillDef>();
        internal static List<SkillFamily> skillFamilies = new List<SkillFamily>();
        public static IEnumerable<SkillDef> allSkillDefs => skillDefs;
        public static IEnumerable<SkillFamily> allSkillFamilies => skillFamilies;
    }
}

namespace RoR2.ContentManagement
{
    public class NamedAssetCollection<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();
        public void Add(T[] newItems) => items.AddRange(newItems);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class ContentPack
    {
        public string identifier;
        public NamedAssetCollection<GameObject> bodyPrefabs = new NamedAssetCollection<GameObject>();
        public NamedAssetCollection<GameObject> masterPrefabs = new NamedAssetCollection<GameObject>();
        public NamedAssetCollection<GameObject> projectilePrefabs = new NamedAssetCollection<GameObject>();
        public NamedAssetCollection<SurvivorDef> survivorDefs = new NamedAssetCollection<SurvivorDef>();
        public NamedAssetCollection<SkillDef> skillDefs = new NamedAssetCollection<SkillDef>();
        public NamedAssetCollection<SkillFamily> skillFamilies = new NamedAssetCollection<SkillFamily>();
        public NamedAssetCollection<BuffDef> buffDefs = new NamedAssetCollection<BuffDef>();
        public NamedAssetCollection<Type> entityStateTypes = new NamedAssetCollection<Type>();

        public static void Copy(ContentPack from, ContentPack to)
        {
            to.identifier = from.identifier;
            to.bodyPrefabs.Add(from.bodyPrefabs.ToArray());
            to.masterPrefabs.Add(from.masterPrefabs.ToArray());
            to.projectilePrefabs.Add(from.projectilePrefabs.ToArray());
            to.survivorDefs.Add(from.survivorDefs.ToArray());
            to.skillDefs.Add(from.skillDefs.ToArray());
            to.skillFamilies.Add(from.skillFamilies.ToArray());
            to.buffDefs.Add(from.buffDefs.ToArray());
            to.entityStateTypes.Add(from.entityStateTypes.ToArray());
        }
    }

    public class LoadStaticContentAsyncArgs { public void ReportProgress(float progress) { } }
    public class GetContentPackAsyncArgs { public ContentPack output; public void ReportProgress(float progress) { } }
    public class FinalizeAsyncArgs { public void ReportProgress(float progress) { } }

    public interface IContentPackProvider
    {
        string identifier { get; }
        IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args);
        IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args);
        IEnumerator FinalizeAsync(FinalizeAsyncArgs args);
    }

    public static class ContentManager
    {
        public delegate void AddContentPackProviderDelegate(IContentPackProvider contentPackProvider);
        public delegate void CollectContentPackProvidersDelegate(AddContentPackProviderDelegate addContentPackProvider);
        public static event CollectContentPackProvidersDelegate collectContentPackProviders;
        public static IEnumerable<ContentPack> allLoadedContentPacks { get; internal set; } = new ContentPack[0];
        internal static void Collect(AddContentPackProviderDelegate add) => collectContentPackProviders?.Invoke(add);
        internal static void Clear()
        {
            collectContentPackProviders = null;
            allLoadedContentPacks = new ContentPack[0];
        }
    }
}

namespace RoR2.UI
{
    public class HUD : MonoBehaviour
    {
        public GameObject mainContainer;
        private void Awake() => On.RoR2.UI.HUD.CallAwake(this, OrigAwake);
        void OrigAwake(HUD self)
        {
            if (mainContainer) return;
            mainContainer = new GameObject("MainContainer");
            mainContainer.AddComponent<RectTransform>();
            mainContainer.transform.SetParent(transform);
            Transform parent = mainContainer.transform;
            foreach (string n in new[] { "MainUIArea", "SpringCanvas", "BottomRightCluster" })
            {
                var child = new GameObject(n);
                child.AddComponent<RectTransform>();
                child.transform.SetParent(parent);
                parent = child.transform;
            }
        }
    }

    public class TooltipProvider : MonoBehaviour
    {
        public string overrideTitleText, overrideBodyText;
        public Color titleColor = Color.white;
    }

    public class HGTextMeshProUGUI : TMPro.TextMeshProUGUI { }
}

namespace RoR2.Projectile
{
    public class ProjectileManager : MonoBehaviour
    {
        public static ProjectileManager instance { get; private set; }
        private void Awake() => instance = this;

        /// <summary>
        /// This stub ignores target, speedOverride and damageColorIndex. The game uses them to aim
        /// a homing projectile, set its speed and colour its damage numbers. It also never checks
        /// that the prefab has a ProjectileController and ProjectileDamage before writing to them.
        /// </summary>
        public void FireProjectile(GameObject prefab, Vector3 position, Quaternion rotation, GameObject owner, float damage, float force, bool crit,
            DamageColorIndex damageColorIndex = DamageColorIndex.Default, GameObject target = null, float speedOverride = -1f)
        {
            GameObject p = Instantiate(prefab, position, rotation);
            p.GetComponent<ProjectileController>().owner = owner;
            ProjectileDamage pd = p.GetComponent<ProjectileDamage>();
            pd.damage = damage;
            pd.force = force;
            pd.crit = crit;
            Debug.Log("[projectile] " + prefab.name + " for " + damage.ToString("F1"));
        }
    }

    public class ProjectileController : MonoBehaviour
    {
        public GameObject owner;
    }

    public class ProjectileDamage : MonoBehaviour
    {
        public float damage, force;
        public bool crit;
        public DamageType damageType;
    }

    /// <summary>Flies straight along its forward at its speed until its lifetime ends.</summary>
    public class ProjectileSimple : MonoBehaviour
    {
        public float desiredForwardSpeed = 40f, lifetime = 5f;
        float age;
        private void FixedUpdate()
        {
            transform.position += transform.forward * desiredForwardSpeed * Time.fixedDeltaTime;
            if ((age += Time.fixedDeltaTime) >= lifetime) Destroy(gameObject);
        }
    }

    /// <summary>Flies along its forward; after its delay, turns toward the nearest living body of another team than its owner's and flies at it.</summary>
    public class MissileController : MonoBehaviour
    {
        public float maxVelocity = 25f, delayTimer = 0.3f;
        float age;
        private void FixedUpdate()
        {
            GameObject owner = GetComponent<ProjectileController>().owner;
            CharacterBody target = (age += Time.fixedDeltaTime) < delayTimer ? null
                : Hits.Targets(Hits.TeamOf(owner), owner).OrderBy(b => Vector3.Distance(b.corePosition, transform.position)).FirstOrDefault();
            if (target) transform.forward = target.corePosition - transform.position;
            transform.position += transform.forward * maxVelocity * Time.fixedDeltaTime;
        }
    }

    /// <summary>Explodes on touching a body of another team, or when its lifetime ends.</summary>
    public class ProjectileImpactExplosion : MonoBehaviour
    {
        public float blastRadius = 5f, blastDamageCoefficient = 1f, blastProcCoefficient = 1f, lifetime = 5f;
        float age;
        bool exploded;
        private void FixedUpdate()
        {
            if (exploded) return;
            GameObject owner = GetComponent<ProjectileController>().owner;
            age += Time.fixedDeltaTime;
            if (age >= lifetime || Hits.Targets(Hits.TeamOf(owner), owner).Any(b => Vector3.Distance(b.corePosition, transform.position) <= b.radius + 0.5f))
            {
                exploded = true;
                ProjectileDamage pd = GetComponent<ProjectileDamage>();
                new BlastAttack { attacker = owner, inflictor = gameObject, teamIndex = Hits.TeamOf(owner), position = transform.position, radius = blastRadius,
                    baseDamage = pd.damage * blastDamageCoefficient, crit = pd.crit, damageType = pd.damageType, procCoefficient = blastProcCoefficient }.Fire();
                Destroy(gameObject);
            }
        }
    }
}

namespace RoR2.CharacterAI
{
    public class BaseAI : MonoBehaviour { }
}

namespace EntityStates
{
    using RoR2;

    public enum InterruptPriority { Any, Skill, PrioritySkill, Pain, Stun, Frozen, Vehicle, Death }

    public class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge;
        protected GameObject gameObject => outer.gameObject;
        protected Transform transform => outer.transform;
        protected CharacterBody characterBody => GetComponent<CharacterBody>();
        protected HealthComponent healthComponent => GetComponent<HealthComponent>();
        protected CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        protected CharacterDirection characterDirection => GetComponent<CharacterDirection>();
        protected InputBankTest inputBank => GetComponent<InputBankTest>();
        protected SkillLocator skillLocator => GetComponent<SkillLocator>();
        protected TeamComponent teamComponent => GetComponent<TeamComponent>();
        protected CameraTargetParams cameraTargetParams => GetComponent<CameraTargetParams>();
        protected ModelLocator modelLocator => GetComponent<ModelLocator>();
        protected bool isAuthority => Util.HasEffectiveAuthority(GetComponent<NetworkIdentity>());

        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        public virtual void FixedUpdate()
        {
            fixedAge += Time.fixedDeltaTime;
        }
        public virtual InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Any;

        protected T GetComponent<T>() => outer.GetComponent<T>();
        protected TeamIndex GetTeam() => teamComponent ? teamComponent.teamIndex : TeamIndex.None;
        protected Transform GetModelTransform() => modelLocator ? modelLocator.modelTransform : null;
        protected Animator GetModelAnimator()
        {
            Transform model = GetModelTransform();
            return model ? model.GetComponent<Animator>() : null;
        }
        /// <summary>
        /// Here the layer, playback-rate parameter and duration are ignored, and the state plays on
        /// the Animator's default layer. The game plays it on the named layer and scales the rate
        /// parameter so the animation fits the duration.
        /// </summary>
        protected void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration)
        {
            Animator animator = GetModelAnimator();
            if (animator) animator.Play(animationStateName);
        }
        protected void PlayAnimation(string layerName, string animationStateName) => PlayAnimation(layerName, animationStateName, "", 0f);
        protected Ray GetAimRay() => inputBank ? inputBank.GetAimRay() : new Ray(transform.position, transform.forward);
    }

    public class BaseState : EntityState
    {
        protected float damageStat, attackSpeedStat, critStat, moveSpeedStat;
        protected bool isGrounded => characterMotor && characterMotor.isGrounded;
        public override void OnEnter()
        {
            base.OnEnter();
            if (characterBody)
            {
                damageStat = characterBody.damage;
                attackSpeedStat = characterBody.attackSpeed;
                critStat = characterBody.crit;
                moveSpeedStat = characterBody.moveSpeed;
            }
        }
        protected bool RollCrit() => characterBody && Util.CheckRoll(critStat, characterBody.master);
        protected void SmallHop(CharacterMotor motor, float verticalSpeed)
        {
            if (motor) motor.velocity.y = Mathf.Max(motor.velocity.y, verticalSpeed);
        }
    }

    public class BaseSkillState : BaseState
    {
        public GenericSkill activatorSkillSlot { get; set; }
    }

    public class GenericCharacterMain : BaseState { }
    public class Idle : EntityState { }
}

namespace EntityStates.Commando
{
    public class DodgeState : BaseState
    {
        public static float dodgeFOV = 90f;
    }
}

namespace EntityStates.Commando.CommandoWeapon
{
    public class FirePistol2 : BaseSkillState
    {
        public static GameObject muzzleEffectPrefab;
    }
}

namespace EntityStates.Loader
{
    public class BaseSwingChargedFist : BaseSkillState { }
}

namespace EntityStates.BrotherMonster
{
    public class SpellBaseState : BaseState { }
}
