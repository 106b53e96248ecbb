// Stand-in for R2API, the game's modding API library, which can't be had here: language tokens
// that feed the game's Language, prefab clones, and network messages. This machine is the server
// and the only client, so a sent message is serialized, read back into a new message of its
// registered type and received here.
using System;
using System.Collections.Generic;
using R2API.Networking.Interfaces;
using R2API.Networking.Types;
using UnityEngine;
using UnityEngine.Networking;

namespace R2API
{
    public static class LanguageAPI
    {
        public static void Add(string key, string value) => RoR2.Language.strings[key] = value;
    }

    public static class PrefabAPI
    {
        /// <summary>A copy kept out of the scene, to be instantiated later like the game's own prefabs.</summary>
        public static GameObject InstantiateClone(GameObject g, string nameToSet, bool registerNetwork = true)
        {
            GameObject copy = Engine.Clone(g, null, true);
            copy.name = nameToSet;
            return copy;
        }
    }

    public static class SoundAPI { }
}

namespace R2API.Utils
{
    public enum CompatibilityLevel { NoNeedForSync, EveryoneMustHaveMod }
    public enum VersionStrictness { DifferentModVersionsAreOk, EveryoneNeedSameModVersion }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public class NetworkCompatibility : Attribute
    {
        public NetworkCompatibility(CompatibilityLevel compatibility = CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness versionStrictness = VersionStrictness.EveryoneNeedSameModVersion) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class R2APISubmoduleDependency : Attribute
    {
        public string[] SubmoduleNames { get; }
        public R2APISubmoduleDependency(params string[] submoduleName) { SubmoduleNames = submoduleName; }
    }
}

namespace R2API.Networking
{
    [Flags]
    public enum NetworkDestination : byte { Clients = 1, Server = 2 }

    public static class NetworkingAPI
    {
        internal static Dictionary<int, Type> messageTypes = new Dictionary<int, Type>();

        public static bool RegisterMessageType<TMessage>() where TMessage : INetMessage, new()
        {
            messageTypes[Code(typeof(TMessage))] = typeof(TMessage);
            return true;
        }

        /// <summary>A hash of the type's full name (FNV-1a), the same on every machine.</summary>
        internal static int Code(Type type)
        {
            uint h = 2166136261;
            foreach (char c in type.FullName) h = (h ^ c) * 16777619;
            return (int)h;
        }

        internal static void Receive(byte[] bytes)
        {
            var reader = new NetworkReader(bytes);
            var header = new MessageHeader { typeCode = reader.ReadInt32(), destination = (NetworkDestination)reader.ReadInt32() };
            if (!messageTypes.TryGetValue(header.typeCode, out Type type))
            {
                Debug.LogWarning("[network] dropped a message of an unregistered type");
                return;
            }
            var message = (INetMessage)Activator.CreateInstance(type);
            message.Deserialize(reader);
            message.OnReceived();
        }
    }
}

namespace R2API.Networking.Types
{
    /// <summary>What precedes each message on the wire: its type and where it goes.</summary>
    public struct MessageHeader
    {
        public int typeCode;
        public NetworkDestination destination;
    }
}

namespace R2API.Networking.Interfaces
{
    public interface ISerializableObject
    {
        void Serialize(NetworkWriter writer);
        void Deserialize(NetworkReader reader);
    }

    public interface INetMessage : ISerializableObject
    {
        void OnReceived();
    }

    public static class NetMessageExtensions
    {
        public static void Send(this INetMessage message, NetworkDestination destination)
        {
            var writer = new NetworkWriter();
            writer.Write(NetworkingAPI.Code(message.GetType()));
            writer.Write((int)destination);
            message.Serialize(writer);
            NetworkingAPI.Receive(writer.ToArray());
        }
    }
}
