/*
 * Spawns an optional model under this effect, tints every renderer in it and sets its Animator's
 * replay speed. Without a model or an Animator it calls Progress at once and destroys the whole
 * root hierarchy after 0.01 seconds; with an Animator it registers this object as a dependency and
 * leaves destruction to OnAnimEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class TintedAnimator : AbstractEventEffect
{
	private const string PARAM_COLOR = "Color";
	private const string PARAM_REPLAY_SPEED = "Replay Speed";
	private const string PARAM_MODEL = "Model";
	private const string PARAM_PLACE_AT = "Place At Target";

	private static List<ParamDef> _paramDefs = new List<ParamDef>();

	#region Parameter Defs - NEW! ALL EFFECTS NEED THIS!
	static TintedAnimator()
	{
		_paramDefs.Add(new ParamDef(PARAM_COLOR, typeof(Color), Color.white));
		_paramDefs.Add(new ParamDef(PARAM_REPLAY_SPEED, typeof(float), 1.0f));
		_paramDefs.Add(new ParamDef(PARAM_MODEL, typeof(Transform)));
		_paramDefs.Add(new ParamDef(PARAM_PLACE_AT, typeof(bool), false));

		AddParamDefaults(_paramDefs); //This must be done on all effects!
	}

	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}
	#endregion

	protected override void Execute(List<SerializableArg> options, GameObject actingCard, GameObject targetCard)
	{
		base.Execute(options, actingCard, targetCard);

		// Stays true unless an Animator is found, in which case the animation end, not Execute,
		// finishes the effect.
		bool autoDestroyHelper = true;

		Transform model = SerializableArgListUtils.Get(options, PARAM_MODEL).transformValue;

		if (model != null)
		{
			model = Instantiate(model) as Transform;

			model.transform.parent = transform;

			if (SerializableArgListUtils.Get(options, PARAM_PLACE_AT).boolValue)
			{
				// The target's world position is assigned as the model's world position
				// under this transform.
				model.transform.position = GetVisualActor(targetCard).transform.position;
			}

			Renderer[] renderers = model.GetComponentsInChildren<Renderer>();

			foreach (Renderer renderer in renderers)
			{
				// Each renderer gets its own material instance, so the tint leaves the shared
				// material unchanged.
				renderer.material.color = SerializableArgListUtils.Get(options, PARAM_COLOR).colorValue;
			}

			Animator animator = model.GetComponentInChildren<Animator>();

			if (animator != null)
			{
				animator.speed = SerializableArgListUtils.Get(options, PARAM_REPLAY_SPEED).floatValue;

				InjectDependentGuid(gameObject);

				autoDestroyHelper = false;
			}
		}

		if (autoDestroyHelper)
		{
			Progress();
			Destroy(transform.root.gameObject, 0.01f);
		}
	}

	/// <summary>
	/// Destroys the root hierarchy only; Progress is not called here.
	/// </summary>
	public void OnAnimEnd()
	{
		Destroy(transform.root.gameObject, 0.01f);
	}
}
