using System.Collections.Generic;

/// <summary>
/// A card as the world data defines it; the tier, class and base are ids of their own prototypes.
/// </summary>
public class CardPrototype
{
    public string id;
    public string cardNameKey;
    public string description;
    public string portraitImg;
    public string paperDollModel;
    public string cardBase;
    public string cardClass;
    public string cardTier;
    public FactionType faction;
    public TargetingAI targetAI;
    public bool unique;

    public int attack;
    public int hp;
    public int attacks = 1;
    public float missChance;
    public int slots = 1;
    public int startEL;
    public int levelEL;
    public int sellPrice;

    public List<string> activePowers = new List<string>();
    public List<string> standardAttacks = new List<string>();
    public List<string> passivePowers = new List<string>();

    public List<string> cardTags = new List<string>();
    public List<string> affinityTags = new List<string>();
    public List<string> comboTags = new List<string>();

    /// <summary>
    /// Both null when the card cannot evolve.
    /// </summary>
    public string evolutionResult;
    public string evolutionRecipe;
    public int evolutionEL;
    public float recipeDiscount;
}
