/*
 * A single quest requirement that holds a type, its arguments and a cached met flag. Check(type,
 * args) reacts to an incoming event and does nothing unless the type matches; LogicalOr is the
 * exception and is always evaluated. Check() re-reads game state: dialogs, the quest service,
 * missions, finished quests and purchases. Quest reads Met after each call. The flag keeps its old
 * value whenever a check returns early or the type is not handled.
 */
using UnityEngine;
using System;
using Cytera.Core;
using Cytera.MobileNetwork;

/// <summary>
/// Quest condition.
/// </summary>
public class QuestCondition
{
	public readonly QuestConditionType Type;	
	/// <summary>
	/// Quest assigns this after construction, so it holds whatever was passed to
	/// AddAvailableCriteria or AddCompleteCriteria.
	/// </summary>
	public object[] args;

	protected bool met;

	/// <summary>
	/// Initializes a new quest condition.
	/// </summary>
	public QuestCondition(QuestConditionType type, params object[] condArgs)
	{
		this.Type = type;
		// With no constructor arguments, args stays null until the caller sets it.
		if(condArgs.Length > 0)
            args = condArgs;
	}
	
	public bool Met
	{
		get {return met;}
	}

    /// <summary>
    /// Evaluates against an incoming event of the given type, with the event's own arguments in
    /// checkArgs.
    /// </summary>
    public void Check(QuestConditionType type, params object[] checkArgs)
    {   
		if (Type == QuestConditionType.LogicalOr)
		{
			// LogicalOr must be a type-agnostic condition otherwise it cannot check all the args.
			CheckLogicalOr(type, checkArgs);
			return;
		}

        // A mismatched event leaves met untouched, so a condition satisfied earlier stays
        // satisfied.
        if (type != Type)
        {
			return;
        }

        switch(type)
        {           
            case QuestConditionType.WidgetAvailable:
                CheckWidgetAvailable();
                break;
            case QuestConditionType.QuestComplete:
                CheckQuestComplete();
                break;

            case QuestConditionType.MissionComplete:
                CheckMissionComplete();
                break;

            case QuestConditionType.MissionNotComplete:
                CheckMissionNotComplete();
                break;
				
			case QuestConditionType.PlayerHasPurchased:
			case QuestConditionType.PlayerHasNotPurchased:
				// Purchases are checked against the stored item id, not against the event's
				// arguments.
				CheckStorePurchase((type == QuestConditionType.PlayerHasPurchased), args);
				break;

			case QuestConditionType.WidgetRemoved:
			case QuestConditionType.WidgetInteraction:

			case QuestConditionType.FlaggedBattleAvailable:
		    case QuestConditionType.FlaggedBattleComplete:
				// These types are met only by matching the event's first argument to the stored
				// id, so they flip on each event that carries them.
				CheckID(checkArgs);
				break;
				
			case QuestConditionType.NoDialogShowing:
			case QuestConditionType.QuestsIniting:
				Check();
				break;
        }
    }

    /// <summary>
    /// Re-evaluates from current game state without an event. Types that depend only on events,
    /// such as WidgetRemoved or FlaggedBattleComplete, fall to the default case and keep their old
    /// flag.
    /// </summary>
    public void Check()
	{
        switch(Type)
        {           
            case QuestConditionType.WidgetAvailable:
                CheckWidgetAvailable();
                break;
            case QuestConditionType.QuestComplete:
                CheckQuestComplete();
                break;

            case QuestConditionType.MissionComplete:
                CheckMissionComplete();
                break;

            case QuestConditionType.MissionNotComplete:
                CheckMissionNotComplete();
                break;

            case QuestConditionType.PlayerHasPurchased:
            case QuestConditionType.PlayerHasNotPurchased:
                CheckStorePurchase((Type == QuestConditionType.PlayerHasPurchased), args);
				break;

            case QuestConditionType.NoDialogShowing:
                met = !GameManager.DialogManager.IsDialogShowing();
                break;

			case QuestConditionType.QuestsIniting:
                met = ServiceLocator.GetService<IQuestService>().InInit();
                break;

            default:
				GameLog.Log(String.Format("Called QuestCondition.Check() with a condition type '{0}' that does not support passing zero arguments", Type), "ONBOARDING_VERBOSE"); 
                break;
        }
	}

	private void CheckID(object[] checkArgs)
	{
		if(checkArgs.Length < 1)
		{
            GameLog.LogError("QuestCondition CheckID has too few args.");
            return;
		}
		// The comparison is ordinal and case-sensitive: "button_train" does not match
		// "Button_train". Both arguments must be strings, or the cast throws.
		met = String.CompareOrdinal((string)args[0], (string)checkArgs[0]) == 0;
	}

    private void CheckWidgetAvailable()
    {
        // Met while the quest service still has a widget registered under the id text of the first
        // stored argument.
        met = ServiceLocator.GetService<IQuestService>().GetAvailableWidget(args[0].ToString()) != null;
    }

    private void CheckMissionComplete()
    {
        if(args.Length < 2)
        {
            GameLog.LogError("QuestCondition MissionComplete has too few args.");
            return;
        }
		MissionOperationInstance mission = GameManager.Player.MissionManager().FindOperation((string)args[0]);   
        // args[1] must be a boxed int. For args ["op1", 3], a mastery of 3 or more meets the
        // condition, 2 does not, and a missing operation does not.
        met = mission != null && ((int)args[1] <= mission.Mastery);
    }

    private void CheckMissionNotComplete()
    {
        if(args.Length < 2)
        {
            GameLog.LogError("QuestCondition MissionNotComplete has too few args.");
            return;
        }
        CheckMissionComplete();
        // Negates the completion result, so a missing operation counts as not complete and meets
        // this condition.
        met = !met;
    }

    private void CheckQuestComplete()
    {
        if(args.Length < 1)
        {
            GameLog.LogError("QuestCondition QuestComplete has too few args.");
            return;
        }
		met = GameManager.Player.QuestManager().IsQuestComplete((string)args[0]);
	}

	private void CheckLogicalOr(QuestConditionType checkType, object[] checkArgs)
	{
		var newMet = false;
		// Nested conditions are evaluated in turn and their Met flags are ORed. A non-condition
		// argument stops the loop and leaves met unchanged.
		for (int index=0; index < args.Length; index++)
		{
			object item = args[index];
			var cond = item as QuestCondition;
			if (cond == null)
			{
				GameLog.Log("QuestCondition CheckLogicalOr has an arg that is not a QuestCondition", "ONBOARDING");
				return;
			}
			if(cond.Type == QuestConditionType.LogicalOr || checkType == cond.Type)
				cond.Check(checkType, checkArgs);
			else
				cond.Check();
			
			cond.Check();
			GameLog.Log(String.Format("[Quest.CheckLogicalOr] Condition {0} ({1}) is {2}", index, cond.Type, cond.Met), "ONBOARDING_VERBOSE");
			newMet |= cond.Met;
		}
		met = newMet;
	}

	private void CheckStorePurchase(bool didPurchase, object[] checkArgs)
	{
		// The first stored argument is the store item id.
		Assert.Test((checkArgs.Length >= 1), "Assert Failed");
		string storeItemId = checkArgs[0] as string;
		// A non-string item id leaves met unchanged.
		if (storeItemId != null)
		{
			bool purchaseWasMade = (GameManager.Player.StoreManager().PurchaseCount(storeItemId) > 0);
			met = (didPurchase == purchaseWasMade);
		}
	}
}
