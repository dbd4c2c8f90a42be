/*
 * Runs only the shared base behaviour, which fills defaults and queues the audio map and
 * full-screen text events. It then finishes its sequence entry at once and destroys its whole root
 * object after 0.01 seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SimpleEventEffect : AbstractEventEffect{

	private static List<ParamDef> _paramDefs;

	static SimpleEventEffect()
	{
		_paramDefs = new List<ParamDef>();
		AddParamDefaults(_paramDefs);
	}

	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}

	protected override void Execute (List<SerializableArg> options, GameObject actingCard, GameObject targetCard)
	{
		base.Execute (options, actingCard, targetCard);
		Progress();
		// Destroys the root object, not just this one, so everything under the same root goes with
		// it.
		Destroy(this.transform.root.gameObject, 0.01f);
	}
}
