using System.Collections.Generic;

/// <summary>
/// Ingredients keyed by card or part prototype id (Recipe.SELF_KEY for the source itself), with the
/// count needed of each.
/// </summary>
public class RecipePrototype
{
    public string id;
    public Dictionary<string, int> cards = new Dictionary<string, int>();
    public Dictionary<string, int> parts = new Dictionary<string, int>();
    public CurrencyType currencyType;
    public int baseCost;
}
