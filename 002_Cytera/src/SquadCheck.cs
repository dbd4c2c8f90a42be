using Cytera.Valrevex.Common.DataModel;
using System.Linq;
using System.Collections.Generic;

public class SquadCheck
{
    private readonly List<string> _errors = new List<string>();

    private bool _valid;

    private readonly SquadInstance _squad;

    private int _maxSquadSize = -1;

    private readonly List<string> _requiredCards = new List<string>();
    private readonly List<string> _excludedCards = new List<string>();

    /// <summary>
    /// Read when cards are added, so it must be set before AddRequiredCards. Entries already added
    /// are not refiltered.
    /// </summary>
    public bool tagsOnly;

    public SquadCheck(SquadInstance squad, int maxSquadSize = -1)
    {
        _squad = squad;
        this._maxSquadSize = maxSquadSize;
    }

    public bool IsValid
    {
        get { return _valid; }
    }

    public List<string> Errors
    {
        get { return _errors; }
    }

    private static bool IsCardBaseName(string name)
    {
        var cardBase = GameManager.DataManager.GetCardBase(name, false);
        return cardBase != null;
    }

    public void AddRequiredCards(List<string> requiredCards)
    {
        if (requiredCards.Count > 0)
        {
            if (tagsOnly)
            {
                // Names that resolve to a card base are dropped; only the remaining names are
                // kept.
                _requiredCards.AddRange(requiredCards.Where((x) => !IsCardBaseName(x)));
            }
            else
            {
                _requiredCards.AddRange(requiredCards);
            }
        }
    }

    /// <summary>
    /// Appended without filtering or removing duplicates, unlike required cards under tagsOnly.
    /// </summary>
    public void AddExcludedCards(List<string> excludedCards)
    {
        if (excludedCards.Count > 0)
        {
            _excludedCards.AddRange(excludedCards);
        }
    }

    /// <summary>
    /// Checks the squad and lists what is wrong in Errors: it must hold a card, no more cards than
    /// the size limit (when one is set), no unique card twice, and, where the preset restricts squads
    /// (RESTRICT_VALID_SQUADS), every required card and none of the excluded ones. A name matches a card by its card base or by one of its tags.
    /// </summary>
    public void Execute()
    {
        TextManager text = GameManager.TextManager;
        _errors.Clear();
        List<BaseCardInstance> cards = _squad.GetCards().Where(card => card != null).ToList();

        if (cards.Count == 0)
        {
            _errors.Add(text.GetText("MISDLG_INVALID_SQUAD_EMPTY"));
        }
        if (_maxSquadSize > 0 && cards.Count > _maxSquadSize)
        {
            _errors.Add(text.GetText("MISDLG_INVALID_SQUAD_SIZE", "MaxCrew", _maxSquadSize.ToString()));
        }

        BaseCardInstance dupe = _squad.FindUniqueDupe();
        if (dupe != null)
        {
            _errors.Add(text.GetText("INVALID_SQUAD_DUPE_WARNING", "CharName", text.GetTextByKey(dupe.GetPrototype().cardNameKey)));
        }

        // The mission's required and excluded cards apply only where the preset restricts squads.
        if (Cytera.Core.Configure.GetBool(ConfigConstants.RESTRICT_VALID_SQUADS))
        {
            foreach (string required in _requiredCards)
            {
                if (!cards.Any(card => Matches(card, required)))
                {
                    _errors.Add(text.GetText("MISDLG_INVALID_SQUAD_REQUIRED", "CardName", required));
                }
            }
            foreach (string excluded in _excludedCards)
            {
                if (cards.Any(card => Matches(card, excluded)))
                {
                    _errors.Add(text.GetText("MISDLG_INVALID_SQUAD_EXCLUDED", "CardName", excluded));
                }
            }
        }

        _valid = _errors.Count == 0;
    }

    private static bool Matches(BaseCardInstance card, string name)
    {
        return card.CardBase == name || card.GetPrototype().cardTags.Contains(name);
    }
}
