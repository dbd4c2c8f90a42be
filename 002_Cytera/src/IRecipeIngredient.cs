/// <summary>
/// An item that can fill a recipe requirement, lowering the recipe's cost by its discount.
/// </summary>
public interface IRecipeIngredient
{
    string IngredientName();

    float RecipeDiscount();
}
