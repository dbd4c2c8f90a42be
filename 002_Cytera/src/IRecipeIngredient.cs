/// <summary>
/// An item that can fill a recipe requirement.
/// </summary>
public interface IRecipeIngredient
{
}
