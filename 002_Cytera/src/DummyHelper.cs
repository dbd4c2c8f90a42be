using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A made-up helper for playing without the server: a name from GameConstants.DUMMY_NAMES, a level
/// near the player's, no arena record, and a card drawn when first asked for.
/// </summary>
public class DummyHelper : FriendInstance
{
    public DummyHelper(HelperType type) : base(type)
    {
    }

    /// <summary>
    /// Names the helper and sets its level within two of the player's.
    /// </summary>
    public void GenerateFake(int playerLevel)
    {
        _name = GameConstants.DUMMY_NAMES[GameConstants.RANDOM.Next(GameConstants.DUMMY_NAMES.Length)];
        _level = Mathf.Max(1, playerLevel + GameConstants.RANDOM.Next(-2, 3));
    }

    public override BaseCardInstance GetHelperCard(bool checkValid = false, MissionOperationInstance operation = null)
    {
        if (_helperCard == null)
        {
            _helperCard = CreateCard();
        }
        return base.GetHelperCard(checkValid, operation);
    }

    public override void ResetHelperCard()
    {
        _helperCard = null;
    }

    /// <summary>
    /// A hero of the WandererHeroList, or, with the WandererHeroSwapChance or when there is no hero
    /// list, one of the other arena cards; at the helper's level, capped by the card's tier.
    /// </summary>
    private BaseCardInstance CreateCard()
    {
        FriendManager friends = GameManager.Player.FriendManager();
        List<string> heroes = friends.GetHeroCardBaseList();
        List<CardPrototype> candidates;
        if (heroes.Count > 0 && GameConstants.RANDOM.NextDouble() >= GameManager.DataManager.GetPropAsFloat(PropConstants.WandererHeroSwapChance))
        {
            candidates = GameManager.DataManager.GetCards().Values.Where(card => heroes.Contains(card.cardBase)).ToList();
        }
        else
        {
            candidates = friends.HeroSwapProtos();
        }

        NPCCardInstance helperCard = new NPCCardInstance(candidates[GameConstants.RANDOM.Next(candidates.Count)]);
        helperCard.SetLevel(Mathf.Min(_level, helperCard.MaxLevel));
        return helperCard;
    }
}
