using System;
using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

namespace Cytera.MobileNetwork
{
    /// <summary>
    /// Holds the event reactions of the powers in the battle, so the event sequencer can find the
    /// visual effect for a power's event. Each power has one "EventReactions" resource named after
    /// its id, with a child per side ("PLAYER", "NPC") holding a child per event type ("PowerUsed",
    /// "EffectApplied", "StatusApplied", ...) that carries the EventReaction. Powers without one
    /// show flying text only.
    /// </summary>
    public class BattleReactionCache
    {
        private const string CATEGORY = "EventReactions";

        private readonly Dictionary<string, GameObject> _reactions = new Dictionary<string, GameObject>();
        private readonly List<CardPrototype> _futureCards = new List<CardPrototype>();

        /// <summary>
        /// Loads the reactions of the cards in the army's current squad.
        /// </summary>
        public IEnumerator AddArmyPowersToCache(GameObject army)
        {
            List<CardPrototype> cards = new List<CardPrototype>();
            foreach (GameObject card in SquadUtils.GetAllMembers(ArmyUtils.CurrentSquad(army)))
            {
                cards.Add(CardUtils.GetPrototype(card));
            }
            return AddPowersToCache(cards);
        }

        /// <summary>
        /// For a card that a script adds later in the battle: its reactions load with the next
        /// AddPowersToCache or AddArmyPowersToCache.
        /// </summary>
        public void AddPowersToCacheInFuture(CardPrototype card)
        {
            _futureCards.Add(card);
        }

        /// <summary>
        /// Loads the reactions of the cards' powers that are not cached yet, yielding until all have
        /// loaded or failed.
        /// </summary>
        public IEnumerator AddPowersToCache(List<CardPrototype> cards)
        {
            List<CardPrototype> allCards = new List<CardPrototype>(cards);
            allCards.AddRange(_futureCards);
            _futureCards.Clear();

            HashSet<string> powerIds = new HashSet<string>();
            foreach (CardPrototype card in allCards)
            {
                AddUncached(powerIds, card.standardAttacks);
                AddUncached(powerIds, card.activePowers);
                AddUncached(powerIds, card.passivePowers);
            }

            IResourceService service = ServiceLocator.GetService<IResourceService>();
            CountDownLatch latch = new CountDownLatch(powerIds.Count);
            foreach (string powerId in powerIds)
            {
                service.LoadResource<GameObject>(new ResourceId(powerId, CATEGORY),
                    delegate(ResourceId id, GameObject resource)
                    {
                        _reactions[id.assetId] = resource;
                        latch.CountDown();
                    },
                    delegate(ResourceId id, string errorMSG, bool timedOut, Exception ex)
                    {
                        // Kept as null so the power is not requested again.
                        GameLog.Log("[BattleReactionCache] No reactions for power " + id.assetId + ": " + errorMSG, "BATTLE");
                        _reactions[id.assetId] = null;
                        latch.CountDown();
                    });
            }

            IEnumerator wait = latch.Await(GameConstants.RESOURCE_LATCH_TIMEOUT);
            while (wait.MoveNext())
            {
                yield return wait.Current;
            }
        }

        /// <summary>
        /// The reaction object for the power's event on the given side, or null.
        /// </summary>
        public GameObject FindReaction(string powerId, ArmyType armyType, string eventType)
        {
            GameObject reactions;
            if (!_reactions.TryGetValue(powerId, out reactions) || reactions == null)
            {
                return null;
            }

            // ArmyType has several names per side, so the side's name is spelled out.
            string side = armyType == ArmyType.NPC ? "NPC" : "PLAYER";
            Transform reaction = reactions.transform.Find(side + "/" + eventType);
            return reaction != null ? reaction.gameObject : null;
        }

        private void AddUncached(HashSet<string> powerIds, IEnumerable<string> powers)
        {
            foreach (string powerId in powers)
            {
                if (!_reactions.ContainsKey(powerId))
                {
                    powerIds.Add(powerId);
                }
            }
        }
    }
}
