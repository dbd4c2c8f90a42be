using UnityEngine;

public enum ActionPackageType
{
    /// <summary>
    /// Each kind tells what situation the action is made in, so handlers can treat chained attacks
    /// apart from normal turns.
    /// </summary>
    Standard,    // used for normal activities
    Script,      // used when actions are not being directly selected by the player
    DualAttack,      // in the midst of a dual attack
    CounterAttack,   // in the midst of a counter attack
    ReactionAttack,  // in the midst of a reaction attack
    AlertAttack,     // in the midst of an alert attack
    Forced,          // made at the target an effect forces on the card
    Preemptive,      // a passive power acting before the regular turn
}

/// <summary> Container class for preparing/picking a card action </summary>
public class ActionPackage
{
    private GameObject _actingCard;
    private GameObject _suggestedTarget;
    private BasePower _power;
    private PowerSelectionType _powerType;
    private ActionPackageType _actionType;

    /// <summary> Constructor </summary>
    public ActionPackage(GameObject actingCard, ActionPackageType actionType = ActionPackageType.Standard)
    {
        _actingCard = actingCard;
        _actionType = actionType;
    }

    /// <summary> Sets the acting card </summary>
    public GameObject ActingCard
    {
        get { return _actingCard; }
        set {  _actingCard = value; }
    }

    /// <summary>The card that was suggested as a target</summary>
    public GameObject TargetCard
    {
        get { return _suggestedTarget; }
        set { _suggestedTarget = value; }
    }

    /// <summary> Returns the BasePower id (could be CardPower or DeckPower)</summary>
    public BasePower Power
    {
        get { return _power; }
    }

    /// <summary> Returns the power type </summary>
    public PowerSelectionType PowerType
    {
        get { return _powerType; }
    }

    /// <summary> Return the action type </summary>
    public ActionPackageType ActionType
    {
        get { return _actionType; }
    }
    
    /// <summary> Sets the used power and the type of power </summary>
    public void SetPower(BasePower power, PowerSelectionType powerType)
    {
        _power = power;
        _powerType = powerType;
    }
}
