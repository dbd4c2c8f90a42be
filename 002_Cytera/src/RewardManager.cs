/*
 * Turns reward definitions into IPlayerChange objects. A local reward is resolved through its
 * rolls: each roll draws a random number, picks the matching item and builds a change from that
 * item's prototype. Server rewards arrive as JSON, are parsed into the same kind of prototype and
 * are built the same way. Building uses reflection on the prototype's type name, and any failure
 * is logged and yields null, which the list-building methods skip.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Cytera.Core;

using SimpleJSON;

	public class RewardManager
	{
		/// <summary>
		/// Cached base type used to check the reflected change classes.
		/// </summary>
		private Type _playerChange;

		public RewardManager()
		{
			_playerChange = typeof(IPlayerChange);
		}

		public List<IPlayerChange> GetChangesForReward(string rewardId)
		{
			List<IPlayerChange> playerChanges = new List<IPlayerChange>();

			RewardPrototype rewardProto = GameManager.DataManager.GetReward(rewardId);
			foreach (string rollId in rewardProto.rolls)
			{
				IPlayerChange playerChange = GetChangeFromRoll(rollId);
				if (playerChange != null)
				{
					playerChange.OriginReward = rewardProto;
					playerChanges.Add(playerChange);
				}
			}

			return playerChanges;
		}

		public IPlayerChange GetChangeFromRoll(string rollId)
		{
			// First we find the specified roll id within the DataManager
			RollPrototype rollProto = GameManager.DataManager.GetRoll(rollId);

			// Next we generate a value within the range of the roll
			int randRange = UnityEngine.Random.Range(1, rollProto.maxRange);

			// Next we search through the items to find where the value lands
			RollItemPrototype itemProto = rollProto.items.Find((RollItemPrototype obj) => {
				return randRange <= obj.maxRange;
			} );

			return GetChangeFromRollItem(itemProto);
		}

		public IPlayerChange GetChangeFromRollItem(RollItemPrototype itemProto, bool bombOnFailure = false)
		{
			// Now with the roll item we can retrieve a player change
			return GetChangeFromReadableProto(itemProto.changeProto, bombOnFailure);
		}

		private IPlayerChange GetChangeFromReadableProto(ReadableChangePrototype changeProto, bool bombOnFailure = false)
		{
			// The class name is the enum name plus "Change"; with no namespace or assembly given,
			// Type.GetType looks only in the calling assembly and the core library.
			string className = changeProto.type.ToString() + "Change";
			Type playerChangeType = Type.GetType(className);
			if (playerChangeType == null)
			{
				GameLog.LogError("[RewardManager] Could not find roll class for " + className);
				return null;
			}
			// IPlayerChange is an abstract class, so only the change classes that derive from it
			// pass.
			if (!playerChangeType.IsSubclassOf(_playerChange))
			{
				GameLog.LogError("[RewardManager] Does not extend proper PlayerChange abstract class " + className);
				return null;
			}

			// CreateInstance needs a public parameterless constructor; rewardable changes then
			// read their own fields from the prototype.
			IPlayerChange playerChange = Activator.CreateInstance(playerChangeType) as IPlayerChange;
			playerChange.BonusFlag = changeProto.bonusFlag;

			IRewardablePlayerChange readableChange = playerChange as IRewardablePlayerChange;
			if (readableChange != null)
			{
				readableChange.ReadChange(changeProto, bombOnFailure);
			}

			return playerChange;
		}

		public List<IPlayerChange> GetChangesFromServerReward(JSONNode data)
		{
			List<IPlayerChange> changes = new List<IPlayerChange>();
			foreach (JSONNode item in data["items"].AsArray)
			{
				IPlayerChange change = GetChangeFromServerNode(item);
				if (change != null)
					changes.Add(change);
			}
			
			return changes;
		}

		public IPlayerChange GetChangeFromServerNode(JSONNode data)
		{
			try
			{
				// Enum.Parse throws on an unknown type name; that and any other parse error are
				// caught below, logged locally and to the server, and give null.
				ReadableChangeType type = (ReadableChangeType)Enum.Parse(typeof(ReadableChangeType), (string)data["type"]);
				int amount = data["amount"].AsInt;
				string bonus = (string)data["bonus"];

				List<string> parameters = new List<string>();
				foreach (JSONNode param in data["params"].AsArray)
				{
					parameters.Add((string)param);
				}

				ReadableChangePrototype proto = ReadableChangePrototype.GetReadableChange(
					type,
					amount,
					parameters,
					bonus
				);

				// Only add-item prototypes take itemKey, and only the CARD type also reads cardId.
				ChangeAddItemPrototype itemProto = proto as ChangeAddItemPrototype;
				if (itemProto != null)
				{
					itemProto.itemKey = (string)data["itemKey"];
					if (type == ReadableChangeType.CARD)
						itemProto.cardId = data["cardId"].AsInt;
				}

				return GetChangeFromReadableProto(proto);
			}
			catch (Exception ex)
			{
				GameManager.ReportingManager.LogError("[RewardManager.GetChangeFromServerNode] Error: "+ ex.Message);
				return null;
			}
		}
	}
