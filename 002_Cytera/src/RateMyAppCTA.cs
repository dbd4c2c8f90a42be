/*
 * Call-to-action that opens the app rating page. Its URL comes from a data property chosen by
 * platform: one key for Amazon clients and another for all others.
 */
using Cytera.Core;
using UnityEngine;
using System.Collections.Generic;

public class RateMyAppCTA : AbstractCallToAction
{
	// ******************************************************************************************************************************
	// PUBLIC

	public override void ReadParams (List<string> parameters)
	{

	}

	public override void DoExecute ()
	{
		string url = null;

		if (ServiceLocator.GetService<IPlatformService>(false).IsAmazonClient())
		{
			url = GameManager.DataManager.GetProp("RateAppAmazon", true);
		}
		else
		{
			url = GameManager.DataManager.GetProp("RateAppAndroid", true);
		}

		// A missing or empty property opens nothing.
		if (!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
	}
}
