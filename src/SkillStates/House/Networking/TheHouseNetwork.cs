/*
 * Sends a network message that carries a random seed and a master's network id. Serialize and
 * Deserialize write and read the two fields in the same order. On arrival, the TheGame component
 * on that master's body gets a new RNGesus built from the seed, so every receiver starts from the
 * same generator state.
 */
using RoR2;
using RoR2.CharacterAI;
using RoR2.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static HouseMod2.SkillStates.TheGame;

using UnityEngine.Networking;
using R2API.Networking.Interfaces;
using R2API.Networking;
using static RoR2.CallCommandOnRespawn;
using System.Runtime.CompilerServices;

namespace HouseMod2.SkillStates.House.Networking
{
	public class TheHouseNetwork : INetMessage, ISerializableObject
	{
		public int networkRandom;
		public NetworkInstanceId networkMasterID;

		/// <summary>
		/// Reads must stay in the order Serialize writes: the int first, then the id.
		/// </summary>
		public void Deserialize(NetworkReader reader)
		{
			networkRandom = reader.ReadInt32();
			networkMasterID = reader.ReadNetworkId();
		}

		public void OnReceived()
		{
			// Only masters owned by network users are searched, so a master without a user is
			// never matched and the message has no effect for it.
			foreach (NetworkUser networkUser in NetworkUser.readOnlyInstancesList)
			{
				CharacterMaster networkMaster = networkUser.master;
				if (networkMaster && networkMaster.netId == networkMasterID)
				{
					CharacterBody body = networkMaster.GetBody();
					if (body)
					{
						TheGame component = body.GetComponent<TheGame>();
						if (component)
						{
							// This replaces the generator outright. Any sequence state it had
							// before is dropped.
							component.random = new RNGesus(networkRandom);
						}
					}
				}
			}
		}

		public void Serialize(NetworkWriter writer)
		{
			writer.Write(networkRandom);
			writer.Write(networkMasterID);
		}
	}
}
