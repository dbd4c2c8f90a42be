/*
 * Call-to-action that opens a store screen. The first parameter names the store type and an
 * optional second one names an item to select.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoToStoreCTA : AbstractCallToAction
{
	public override void ReadParams(List<string> parameters)
	{
		Assert.Test(parameters != null, "Assert Failed");
		Assert.Test(parameters.Count >= 1, "Assert Failed");

		try
		{
			// Parsing is by enum name. On a name that doesn't match, the error is logged and the
			// store type stays at the enum's default value.
			_storeType = (StoreType)Enum.Parse(typeof(StoreType), parameters[0]);
		}
		catch (ArgumentException)
		{
			Debug.LogError(string.Format("Store CTA got a param '{0}', which is not a valid StoreType", parameters[0]));
		}

		if (parameters.Count > 1)
		{
			_selectedItemId = parameters[1];
		}
	}

	public override void DoExecute()
	{
		StoreState storeState = new StoreState(_storeType, _selectedItemId, null);
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(storeState, false));
	}

	private StoreType _storeType;
	/// <summary>
	/// Stays empty when no second parameter is given.
	/// </summary>
	private string _selectedItemId = string.Empty;
}
