/*
 * Sets a bool on the Animator of a card's doll and manages bone-attached particle effects around
 * that toggle. Execute picks caster or target and chooses the key by toggle type. It sets the bool
 * and passes the guid to the doll. When the value is false it stops emitters on objects spawned
 * earlier, and it can attach a new reference effect under the "Bip" bone. A spine effect is
 * delayed: Execute records the time, and Update spawns it after the delta and then destroys this
 * object. With no spine effect the object is destroyed at the end of Execute.
 */
using UnityEngine;
using System.Collections.Generic;
using Cytera.Core;

public class AnimatorToggle : AbstractEventEffect
{
	private const string PARAM_TARGET							= "Apply To Caster";
	private const string PARAM_TOGGLE_MISS_KEY					= "Toggle Miss Key";
	private const string PARAM_TOGGLE_KEY						= "Toggle Hit Key";
	private const string PARAM_TOGGLE_DODGE_KEY					= "Toggle Dodge Key";	
	private const string PARAM_TOGGLE_VALUE						= "Toggle Value";
	private const string PARAM_SPINE1_EFFECT_TRANSFORM			= "Spine1 Effect Transform";
	private const string PARAM_SPINE1_EFFECT_DELTA				= "Spine1 Effect Delta Time";

	private const string PARAM_REFERENCE_EFFECT_TRANSFORM		= "Reference Effect Transform";

	/// <summary>
	/// Built once in the static constructor and returned to every instance, so the list must not be
	/// changed per instance.
	/// </summary>
	private static List<ParamDef> _paramDefs;

	private float mSpine1Delta;
	private Transform mSpine1Effect;
	private PaperDollHandler mHandler;

	static AnimatorToggle()
	{
		_paramDefs = new List<ParamDef>();
		// Defaults to true, so the toggle is applied to the acting card unless the options say
		// otherwise.
		_paramDefs.Add(new ParamDef(PARAM_TARGET,						typeof(bool), true));
		_paramDefs.Add(new ParamDef(PARAM_TOGGLE_KEY,					typeof(string), string.Empty));
		_paramDefs.Add(new ParamDef(PARAM_TOGGLE_MISS_KEY,				typeof(string), string.Empty));
		_paramDefs.Add(new ParamDef(PARAM_TOGGLE_DODGE_KEY,				typeof(string), string.Empty));
		_paramDefs.Add(new ParamDef(PARAM_TOGGLE_VALUE,					typeof(bool), true));
		_paramDefs.Add(new ParamDef(PARAM_SPINE1_EFFECT_TRANSFORM,		typeof(Transform), null));
		_paramDefs.Add(new ParamDef(PARAM_SPINE1_EFFECT_DELTA,			typeof(float), 0));
        _paramDefs.Add(new ParamDef(PARAM_REFERENCE_EFFECT_TRANSFORM,	typeof(Transform), null));

		AddParamDefaults(_paramDefs);
	}

	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}

	
	/// <summary>
	/// A value of -1 means nothing is pending; Execute sets it to the current time, and Update
	/// resets it after firing.
	/// </summary>
	private float m_ExecTime = -1;
	private void Update()
	{
		// Fires on the first frame strictly after the delta has elapsed. For example, with Execute
		// at 10.0 and a delta of 0.5, it fires on the first frame after 10.5. It destroys the
		// object even when there is nothing to spawn.
		if (m_ExecTime >= 0 && (Time.time - m_ExecTime > mSpine1Delta))
		{
			if (mSpine1Effect != null && mHandler != null)
				ExecuteSpineEffect();

			m_ExecTime = -1;
			Destroy(this.gameObject);
		}
	}

	private void ExecuteSpineEffect()
	{
		// Tries bone names in the order Spine1, spine, head, body; if none exist, the effect is
		// parented to the handler's own transform.
		Transform spineTransform = mHandler.FindBone("Spine1", null);
		if (spineTransform == null)				spineTransform = mHandler.FindBone("spine", null);
		if (spineTransform == null)				spineTransform = mHandler.FindBone("head", null);
		if (spineTransform == null)				spineTransform = mHandler.FindBone("body", null);
		Transform newEffect = (Transform)Instantiate(mSpine1Effect);

		// Execute searches for this name under the Spine1 bone to stop the effect's emitters when
		// the toggle value is false.
		newEffect.name = "Spine1Object";
		if (spineTransform != null)
			newEffect.SetParentWithoutTransforming(spineTransform);
		else
			newEffect.SetParentWithoutTransforming(mHandler.transform);
	}

	protected override void Execute (List<SerializableArg> options, GameObject actingCard, GameObject targetCard)
	{
		base.Execute (options, actingCard, targetCard);
		
		bool target = SerializableArgListUtils.Get(options, PARAM_TARGET).boolValue;
		
		// True selects the acting card and false selects the target card.
		GameObject card = target ? actingCard : targetCard;
		GameObject applyToVisual = AbstractEventEffect.GetVisualActor(card);
		
		mSpine1Delta    = SerializableArgListUtils.Get(options, PARAM_SPINE1_EFFECT_DELTA).floatValue;
		//Pick the key that matches the toggle type
		string key = string.Empty;
		// Invalid falls through to the hit key, so an effect without a toggle key set uses the hit
		// key.
		switch (mOptionalToggleKey)
		{
			case ToggleType.Hit:
			case ToggleType.Invalid:
				key = SerializableArgListUtils.Get(options, PARAM_TOGGLE_KEY).stringValue;
				break;
			case ToggleType.Miss:
				key = SerializableArgListUtils.Get(options, PARAM_TOGGLE_MISS_KEY).stringValue;
				break;
			case ToggleType.Dodge:
				key = SerializableArgListUtils.Get(options, PARAM_TOGGLE_DODGE_KEY).stringValue;
				break;
		}

		// The delay clock starts here whether or not a key is found.
		m_ExecTime = Time.time;

        bool value = SerializableArgListUtils.Get(options, PARAM_TOGGLE_VALUE).boolValue;

		// With target effects disabled no spine effect is kept, so the check at the end destroys
		// the object immediately.
		mSpine1Effect = mTargetEffectEnabled ? 
			SerializableArgListUtils.Get(options, PARAM_SPINE1_EFFECT_TRANSFORM).transformValue : null;

		// An empty key skips only the animator step; the handler lookup and the effect handling
		// below still run.
		if (!string.IsNullOrEmpty(key))
		{
			if (applyToVisual != null)
			{
				Animator animator = applyToVisual.GetComponentInChildren<Animator>();

				if (animator != null)
				{
					animator.SetBool(key, value);
				}
				else
				{
					GameLog.LogAlways("[AnimatorToggle] Animator not found in object: " + applyToVisual.name);
				}
                
                InjectDependentGuid(applyToVisual);
            }
            
		}
		else
		{
            GameLog.Log("[AnimatorToggle] Empty/Missing toggle key found in AnimatorToggle. " + this.name, "POWERS");
		}

		mHandler = null;

		if (applyToVisual != null)
		{
			mHandler = applyToVisual.GetComponent<PaperDollHandler>();
		}
		else
		{
            GameLog.Log("[AnimatorToggle] Problem: no applyToVisual", "POWERS");
		}


		if (mHandler != null)
		{
			// Turning the toggle off stops the emitters of a previously spawned Spine1Object, so
			// particles already emitted play out but no new ones appear.
			if (!value)
			{
				Transform spineTransform = mHandler.FindBone("Spine1", null);
				if (spineTransform != null)
				{
					Transform effectTransform = spineTransform.FindChild("Spine1Object");
					if (effectTransform != null)
						DisableParticleEmitters(effectTransform);
				}
			}


			// A reference effect is spawned under the Bip bone when one is given. Otherwise, when
			// turning off, any existing ReferenceObject there has its emitters stopped.
			Transform referenceEffect = mTargetEffectEnabled ? 
				SerializableArgListUtils.Get(options, PARAM_REFERENCE_EFFECT_TRANSFORM).transformValue : null;
			if (referenceEffect != null)
			{
				Transform bipTransform = mHandler.FindBone("Bip", null);
				if (bipTransform != null)
				{
					Transform newEffect = (Transform)Instantiate(referenceEffect);
					newEffect.SetParentWithoutTransforming(bipTransform);
					newEffect.name = "ReferenceObject";
				}
			}
			else if (!value)
			{
				Transform bipTransform = mHandler.FindBone("Bip", null);
				if (bipTransform != null)
				{
					Transform effectTransform = bipTransform.FindChild("ReferenceObject");
					if (effectTransform != null)
						DisableParticleEmitters(effectTransform);
				}
			}
		}
		
		// Without a pending spine effect nothing is left for Update to do, so the object is
		// removed now; otherwise Update removes it after spawning.
		if (mSpine1Effect == null)
			Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Covers the root and all of its descendants and only sets emit to false, which leaves
	/// existing particles alive.
	/// </summary>
	private static void DisableParticleEmitters(Transform root)
	{
		ParticleEmitter[] emitters = root.GetComponentsInChildren<ParticleEmitter>();
		for (int i = 0; i < emitters.Length; ++i)
			emitters[i].emit = false;
	}
}
