/// <summary>
/// An item that can be evolved by a recipe.
/// </summary>
public interface IRecipeSource
{
    bool HasValidRecipe();

    bool MeetsSourceConditions();

    RecipePrototype GetRecipePrototype();

    string GetSourcePrototypeId();

    float GetRecipeCostMultiplier();

    IPlayerTransaction GetRecipeTransaction(Recipe recipe);
}
