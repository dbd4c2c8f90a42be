using UnityEngine;
using Cytera.LaunchPadFramework.Enums;

// ActionCancelledEvent
// Battle > ActionCancelledEvent
// BaseEvent, handler() action command
public class ActionCancelledEvent : Cytera.Core.BaseEvent
{
    // Functional Elements
    public ActionCancelledEvent() : base()
    {
    }

    /// <summary>
    /// The dispatcher has to pass a HandlerPackage of this exact event type; any other object makes
    /// the cast throw. The handler's result is returned unchanged.
    /// </summary>
    public override bool ExecuteHandler(object obj)
    {
        Cytera.Core.HandlerPackage<ActionCancelledEvent> package = (Cytera.Core.HandlerPackage<ActionCancelledEvent>)obj;
        return package.handler(this);
    }
}

// ActionCompleteEvent
// Battle > ActionCompleteEvent
// BaseEvent, handler() action command
public class ActionCompleteEvent : Cytera.Core.BaseEvent
{
    public ActionCompleteEvent() : base()
		{}

    public override bool ExecuteHandler(object obj)
    {
        Cytera.Core.HandlerPackage<ActionCompleteEvent> package = (Cytera.Core.HandlerPackage<ActionCompleteEvent>)obj;
        return package.handler(this);
    }
}

// ActionReadyEvent
// Battle > ActionReadyEvent
// BaseEvent, handler() action command with armyType elements packaged in event
// The next Action must be selected
public class ActionReadyEvent : Cytera.Core.BaseEvent
{
    ArmyType armyType;
    GameObject card;

    /// <summary>
    /// The army type is read once here, so a later change to the card's army is not reflected in
    /// this event.
    /// </summary>
    public ActionReadyEvent(GameObject card) : base()
    {
        armyType = CardUtils.GetArmyType(card);
        this.card = card;
    }

    public ArmyType ArmyType()
    {
        return armyType;
    }

    public GameObject Card()
    {
        return card;
    }

    public override bool ExecuteHandler(object obj)
    {
        Cytera.Core.HandlerPackage<ActionReadyEvent> package = (Cytera.Core.HandlerPackage<ActionReadyEvent>)obj;
        return package.handler(this);
    }
}

// ActionSelectEvent
// Battle > ActionSelectEvent
// BaseEvent, handler() action command
public class ActionSelectEvent : Cytera.Core.BaseEvent
{

    public ActionSelectEvent() : base()
		{}

    public override bool ExecuteHandler(object obj)
    {
        Cytera.Core.HandlerPackage<ActionSelectEvent> package = (Cytera.Core.HandlerPackage<ActionSelectEvent>)obj;
        return package.handler(this);
    }
}

// ActivateCardEvent
// A card is activated in a slot
public class ActivateCardEvent : Cytera.Core.BaseEvent
{
    GameObject card;
    int slot;

    /// <summary>
    /// The slot is stored as given, with no range check.
    /// </summary>
    public ActivateCardEvent(GameObject card, int slot) : base()
    {
        this.card = card;
        this.slot = slot;
    }

    public GameObject Card()
    {
        return card;
    }

    public int Slot()
    {
        return slot;
    }

    public override bool ExecuteHandler(object obj)
    {
        Cytera.Core.HandlerPackage<ActivateCardEvent> package = (Cytera.Core.HandlerPackage<ActivateCardEvent>)obj;
        return package.handler(this);
    }
}
