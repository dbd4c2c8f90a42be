/// <summary>
/// Evolves a set of parts through a recipe. After the base recipe changes, AddRecipeChanges casts
/// the source to PartsSet, throwing if it is not one, and appends the evolve change. The request
/// carries no extra parameters.
/// </summary>
public class PartEvolutionTransaction : IRecipeTransaction
{
    private PartsSet _parts;

    public PartEvolutionTransaction(Recipe recipe) : base(recipe)
    {
    }

    protected override void AddRecipeChanges()
    {
        _parts = _recipe.GetSource() as PartsSet;
        if (_parts == null)
        {
            throw new System.ApplicationException("[PartEvolve] Invalid source; Not a valid Part");
        }
        EvolvePartChange evolveChange = new EvolvePartChange(_parts);
        AddChange(evolveChange);
    }

    protected override string JsonKey()
    {
        return "partEvolution";
    }

    protected override void DoGenerateJson()
    {
    }
}
