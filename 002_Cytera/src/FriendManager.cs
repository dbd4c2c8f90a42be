/*
 * Keeps the player's battle helpers: allies added from outside, and a pool of wanderers held in a
 * linked list. Initialize reads a comma-separated wanderer hero list, then collects every card
 * prototype whose card base is PVP-eligible and not on that list. Using a wanderer removes it from
 * the pool, shuffles the rest and calls CheckWanderers. CheckWanderers refills the pool from the
 * server, or with generated dummy helpers, once it drops below the minimum. The counted
 * GetBattleWanderers takes usable wanderers from the head of the pool and tops up with fresh
 * dummies.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FriendManager
{
    List<string> _heroCardBases;
    LinkedList<IMissionHelper> _wanderers;
    List<FriendInstance> _allies;
    int _maxFriends;
    List<CardPrototype> _heroSwapProtos;

    public FriendManager()
    {
        _wanderers = new LinkedList<IMissionHelper>();
        _allies = new List<FriendInstance>();
        _heroCardBases = new List<string>();
        _heroSwapProtos = new List<CardPrototype>();
    }

    public void Initialize()
    {
        string heroList = GameManager.DataManager.GetProp("WandererHeroList", false);
        if (!string.IsNullOrEmpty(heroList))
        {
            // Split keeps entries exactly as written, so "a,b" gives two ids that Contains matches
            // against card base ids character for character.
            _heroCardBases = heroList.Split(',').ToList();
        }

        foreach (CardPrototype proto in GameManager.DataManager.GetCards().Values)
        {
            CardBasePrototype prototype = GameManager.DataManager.GetCardBase(proto.cardBase, true);
            // The check is per prototype, so several prototypes sharing one eligible base are each
            // added.
            if (prototype.includePVP && !_heroCardBases.Contains(prototype.id))
            {
                _heroSwapProtos.Add(proto);
            }
        }
    }

    public void AddWanderer(IMissionHelper helper)
    {
        _wanderers.AddLast(helper);
    }

    public void AddAlly(FriendInstance friend)
    {
        _allies.Add(friend);
    }

    public List<FriendInstance> GetFriends()
    {
        return _allies;
    }

    public List<IMissionHelper> GetBattleAllies()
    {
        // Cast builds a new list on each call, while GetFriends returns the live _allies list.
        return _allies.Cast<IMissionHelper>().ToList();
    }

    /// <summary>
    /// The whole wanderer pool, in pool order.
    /// </summary>
    public List<IMissionHelper> GetBattleWanderers()
    {
        return _wanderers.ToList();
    }

    public void ClearBattleLists()
    {
        _allies.Clear();
        _wanderers.Clear();
    }

    public void ModifyMaxFriends(int delta)
    {
        _maxFriends += delta;
    }

    public void UseMissionHelper(IMissionHelper helper)
    {
        helper.UseInBattle();
        if (helper.GetHelperType() == HelperType.Wanderer)
        {
            _wanderers.Remove(helper);

            //Shuffle the helpers 
            System.Random rand = new System.Random();
            // Each remaining wanderer gets a random key, and a new linked list is built in that
            // order, replacing the old one.
            _wanderers = new LinkedList<IMissionHelper>(_wanderers.OrderBy(c => rand.Next()));

            // The null callback refills the pool if needed, with nothing notified afterwards.
            CheckWanderers(null);
        }
    }

    /// <summary>
    /// When the pool is at or above the minimum, success runs at once; the failure callback is used
    /// only on the server path.
    /// </summary>
    public void CheckWanderers(PersistenceCallback success, FailureCallback fail = null)
    {
        //if wanderers list is low, grab more from the server and update the list
        if (_wanderers.Count < GameConstants.WANDERERS_MIN_POOLED)
        {
            if (Cytera.Core.Configure.GetBool("NETWORK_MODE", false) == true)
            {
                RepopulateWanderersFromServer(success, fail);
            }
            else
            {
                RepopulateWanderersFake(success);
            }
        }
        else if (success != null)
        {
            success.Invoke();
        }
    }

    private void RepopulateWanderersFromServer(PersistenceCallback success, FailureCallback fail)
    {
        // The pool is emptied before the request is sent, and this method adds no wanderers
        // itself.
        _wanderers.Clear();

        CommandGetHelpers getHelpers = new CommandGetHelpers(GameConstants.WANDERERS_POOL_SIZE);
        if (success != null)
        {
            getHelpers.OnSuccess += success;
        }
        if (fail != null)
        {
            getHelpers.OnError += fail;
        }
        getHelpers.Execute();
    }

    private void RepopulateWanderersFake(PersistenceCallback success)
    {
        _wanderers.Clear();

        // The offline path fills the pool to its full size with dummies at the player's level,
        // then calls success right away.
        for (int i = 0; i < GameConstants.WANDERERS_POOL_SIZE; ++i)
        {
            IMissionHelper helper = new DummyHelper(HelperType.Wanderer);
            (helper as DummyHelper).GenerateFake(GameManager.Player.Level);
            AddWanderer(helper);
        }
        if (success != null)
        {
            success.Invoke();
        }
    }

    public List<IMissionHelper> GetBattleWanderers(int count, MissionOperationInstance op)
    {
        List<IMissionHelper> candidates = new List<IMissionHelper>();

        // Walks from the head and stops once count is reached; wanderers with no card for this
        // operation are skipped but stay in the pool.
        for (LinkedListNode<IMissionHelper> node = _wanderers.First; node != null && candidates.Count < count; node = node.Next)
        {
            IMissionHelper val = node.Value;
            BaseCardInstance card = val.GetHelperCard(true, op);
            if (card != null)
            {
                candidates.Add(val);
            }
        }

        // Dummies fill any shortfall and are not added to the pool: with count 3 and two usable
        // wanderers, one dummy is appended.
        while (candidates.Count < count)
        {
            IMissionHelper helper = new DummyHelper(HelperType.Wanderer);
            (helper as DummyHelper).GenerateFake(GameManager.Player.Level);

            BaseCardInstance card = helper.GetHelperCard(true, op);
            if (card != null)
            {
                candidates.Add(helper);
            }
        }
        return candidates;
    }

    public List<string> GetHeroCardBaseList()
    {
        return _heroCardBases;
    }

    public List<CardPrototype> HeroSwapProtos()
    {
        return _heroSwapProtos;
    }
}
