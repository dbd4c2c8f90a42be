/*
 * Data for one part: its texts, tier, sell price, training XP, tag lists and evolution settings.
 */
using System.Collections.Generic;

public class PartPrototype
{
    public string id;
    public string partName;
    public string description;
    public string image;
    public string tier;
    public int sellPrice;
    public int baseTrainingXP;

    public List<string> cardTags = new List<string>();
    public List<string> affinityTags = new List<string>();
    public List<string> comboTags = new List<string>();

    public string evolutionResult;
    public string evolutionRecipe;
    /// <summary>
    /// Starts at 1 when the data gives no value.
    /// </summary>
    public float evolutionCostMultiplier = 1f;
    public float recipeDiscount;
}
