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
}
