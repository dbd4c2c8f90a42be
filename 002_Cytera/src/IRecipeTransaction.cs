/*
 * Base class for recipe transactions. It marks every recipe transaction immediate and adds each
 * requirement's changes. It adds a currency charge only when the current cost is above zero. It
 * calls the subclass's AddRecipeChanges last.
 */
using Cytera.Core;

public abstract class IRecipeTransaction : IPlayerTransaction
{
    protected Recipe _recipe;

    public IRecipeTransaction(Recipe recipe) : base()
    {
        _immediate = true;
        _recipe = recipe;

        foreach (IRecipeRequirement requirement in recipe.Requirements())
        {
            AddChange(requirement.GetRequirementChanges());
        }
        // A zero cost adds no currency change at all.
        if (recipe.CurrentCost() > 0)
        {
            IPlayerChange currencyChange = CurrencyManager.CreateCurrencyChange(recipe.CurrencyType(), -recipe.CurrentCost());
            AddChange(currencyChange);
        }

        // Runs inside the base constructor, before derived constructor bodies, so subclasses must
        // set their own fields inside this method.
        AddRecipeChanges();
    }

    protected abstract void AddRecipeChanges();
}
