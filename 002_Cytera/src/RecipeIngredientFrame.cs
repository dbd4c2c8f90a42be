/*
 * Fills one ingredient slot from a recipe requirement. It sets a part model for part requirements,
 * copies the ingredient tier, picks one of three highlight states, and shows an "N of M" count
 * when highlighting is used and more than one ingredient is needed.
 */
using UnityEngine;

public class RecipeIngredientFrame : MonoBehaviour
{
    public GameObject UnavailableScreen;
    public GameObject AvailableHighlight;
    public PartsController partsController;
    public UILabel IngredientCount;

    /// <summary>
    /// Kept so callers can read back which requirement this frame shows.
    /// </summary>
    private IRecipeRequirement _requirement;

    public void Activate(IRecipeRequirement requirement, bool useHighlight)
    {
        _requirement = requirement;

        // Only part requirements replace the model; other kinds keep whatever model the controller
        // already had.
        if (requirement is PartRecipeRequirement)
        {
            partsController.model = new PartsSet(requirement.PrototypeId(), 1);
        }

        TierController tierController = partsController.GetComponent<TierController>();
        if (tierController != null)
        {
            tierController.tier = requirement.IngredientTierNum();
            tierController.maxTier = requirement.IngredientTierNum();
        }

        // Without highlighting, both overlays are off. Otherwise the frame is highlighted when
        // filled reaches required, and screened as unavailable when it falls short.
        if (!useHighlight)
        {
            AvailableHighlight.SetActive(false);
            UnavailableScreen.SetActive(false);
        }
        else if (requirement.NumFilled() >= requirement.NumRequired())
        {
            AvailableHighlight.SetActive(true);
            UnavailableScreen.SetActive(false);
        }
        else
        {
            AvailableHighlight.SetActive(false);
            UnavailableScreen.SetActive(true);
        }

        // Example: 2 filled of 3 required shows "2 of 3" over the unavailable screen; a single
        // required ingredient shows no count.
        if (useHighlight && requirement.NumRequired() > 1)
        {
            IngredientCount.enabled = true;
            IngredientCount.text = requirement.NumFilled().ToString() + " of " + requirement.NumRequired().ToString();
        }
        else
        {
            IngredientCount.enabled = false;
        }
    }

    public IRecipeRequirement GetRequirement()
    {
        return _requirement;
    }
}
