/// <summary>
/// Evolves a card through a recipe. The base recipe constructor first adds requirement and cost
/// changes, then calls AddRecipeChanges, which takes the card from the recipe source and appends
/// the evolution change. The card id goes into the request, and after the response the promotion
/// and its spend are logged.
/// </summary>
public class CardEvolutionTransaction : IRecipeTransaction
{
    private PlayerCardInstance _card;

    public CardEvolutionTransaction(Recipe recipe) : base(recipe)
    {
    }

    protected override void AddRecipeChanges()
    {
        // This runs from the base constructor, before this class's constructor body, so the card
        // is captured here rather than in the constructor.
        _card = _recipe.GetSource() as PlayerCardInstance;
        if (_card == null)
        {
            // A source that is null or not a PlayerCardInstance aborts construction with this
            // exception.
            throw new System.ApplicationException("[CardEvolve] Invalid source; not a valid Card");
        }
        EvolutionCardChange change = new EvolutionCardChange(_card);
        AddChange(change);
    }

    protected override string JsonKey()
    {
        return "cardEvolution";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["cardId"] = _card.GetId();
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogCardEvent(GameAnalytics.CARD_ACTION_PROMOTE, _card.GetPrototypeId(), _card.GetTier().id);
        GameAnalytics.LogInAppCurrencyAction(_recipe.CurrencyType(), -_recipe.CurrentCost(), "durable", _card.GetPrototypeId(), "buy_promote", "card_shop");
    }
}
