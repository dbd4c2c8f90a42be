/*
 * Runtime wrapper around one message-of-the-day prototype. IsValid decides whether it should show,
 * the getters resolve its localized texts, and GetCTA builds its call-to-action by reflection. It
 * also serves as the data source for its own condition checker, supplying the player's level and
 * how many times this message's action has run.
 */
using System;
using UnityEngine;

public class MOTDInstance : IConditionDataSource
{
	public MOTDInstance(MOTDPrototype proto)
	{
		_prototype = proto;

		// Prototypes without condition units get no checker, so IsValid then depends only on
		// whether the message was seen.
		if (proto.conditionUnits.Count > 0)
		{
			_conditionChecker = new ConditionChecker(proto.conditionUnits, this);
		}
	}

	public bool IsValid()
	{
		if (!CanShow())
		{
			return false;
		}

		if (_conditionChecker != null)
		{
			return _conditionChecker.TestConditions(true, false);
		}

		return true;
	}

	public AbstractCallToAction GetCTA()
	{
		if (_cta != null)
		{
			return _cta;
		}

		if (string.IsNullOrEmpty(_prototype.ctaClass))
		{
			return null;
		}

		// The class name is the prototype's ctaClass plus "CTA", e.g. "GoToStore" resolves to
		// GoToStoreCTA.
		string className = _prototype.ctaClass + "CTA";

		Type t = Type.GetType(className, false);

		if (t == null)
		{
			Cytera.Core.GameLog.LogError("[MOTDInstance] Could not find ctaClass " + className);
			return null;
		}

		if (!t.IsSubclassOf(AbstractCallToActionType))
		{
			Cytera.Core.GameLog.LogError("[MOTDInstance] Does not extend proper AbstractCallToAction abstract class " + className);
			return null;
		}

		// The type needs a public parameterless constructor. Binding the MOTD is what lets Execute
		// run. The built instance is cached, while failed lookups are not and are retried on each
		// call.
		_cta = Activator.CreateInstance(t) as AbstractCallToAction;
		_cta.ReadParams(_prototype.ctaParam);
		_cta.SetMOTD(this);

		return _cta;
	}

	/*===========================================================================*/
	public string	Id { get { return _prototype.id; } }

	/*===========================================================================*/
	public bool			CanShow()
	{
		return !GameManager.Player.MOTDManager().IsMOTDSeen(_prototype);
	}

	public string		GetTitle()
	{
		string title = GameManager.TextManager.GetText(_prototype.title, true);
		return title;
	}

	public string		GetDescription()
	{
		string description = GameManager.TextManager.GetText(_prototype.description, true);
		return description;
	}

	public string		GetCTAText()
	{
		if(!string.IsNullOrEmpty(_prototype.ctaText))
		{
			string ctaText = GameManager.TextManager.GetText(_prototype.ctaText, true);
			return ctaText;
		}

		// Null tells callers the prototype has no action text key.
		return null;
	}

	public string		GetImageName()
	{
        return _prototype.image;
	}

	public int			GetLevel()
	{
		return GameManager.Player.Level;
	}

	public int			GetNumberOfUses()
	{
		// Counts the executions that AbstractCallToAction.Execute records under the same id.
		return GameManager.Player.MOTDManager().NumberOfTimesExecuted(Id);
	}

    public Type AbstractCallToActionType
	{
	    get
	    {
			if (_abstractCallToActionType == null)
			{
				_abstractCallToActionType = typeof(AbstractCallToAction);
			}

            return _abstractCallToActionType;
		}
	}
	
    private static Type _abstractCallToActionType;

	private MOTDPrototype _prototype;
	private ConditionChecker _conditionChecker;
	private OnCompleteDelegate _onComplete;

	private AbstractCallToAction _cta;
}
