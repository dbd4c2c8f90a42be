/*
 * Base behaviour for effects that one event sequence entry runs and then waits on. Callers use the
 * public Execute, which stores the guid and hands off to the protected Execute. Subclasses
 * override that method and call the base first. The base fills in any missing options from the
 * subclass's GetParamDefs defaults and queues the audio map and full-screen text events.
 * Subclasses then read their own options. Progress reports completion back to the entry, so the
 * entry must be assigned before the effect runs. GetVisualActor maps a card to the displayed doll
 * object that effects are applied to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Cytera.Core;

public abstract class AbstractEventEffect : MonoBehaviour
{
	/// <summary>
	/// Option names shared by every effect; AddParamDefaults declares them, and Execute looks them
	/// up by these exact strings.
	/// </summary>
	public const string PARAM_AUDIO = "Audio";
	public const string PARAM_AUDIO_MAP = "AudioMap";
	public const string PARAM_FULL_SCREEN_TEXT = "Full Screen Text";

	/// <summary>
	/// Assigned from outside and kept out of serialization; Progress and InjectDependentGuid both
	/// read it, so they rely on it being set before Execute.
	/// </summary>
	[NonSerialized]
	[HideInInspector]
	public ES_BaseEntry entry; //the event sequence state that manages this effect

	public bool mHiddenVisual = false;

	protected Guid guid;

	public BasePower mParentPower;
	public PowerComponent.AttributeType mAttribute;

	/// <summary>
	/// Subclasses read this to drop their spawned visual effects, for example AnimatorToggle nulls
	/// its spine and reference effects when it is false.
	/// </summary>
	protected bool mTargetEffectEnabled = true;
	protected bool mForceMissed = false;

	/// <summary>
	/// Invalid is the unset value; AnimatorToggle treats it the same as Hit when choosing which
	/// animator key to use.
	/// </summary>
	protected ToggleType mOptionalToggleKey = ToggleType.Invalid;

	public void SetTargetEffect(bool state)
	{
		mTargetEffectEnabled = state;
	}

	public void ForceMissed(bool state)
	{
		mForceMissed = state;
	}

	public void SetToggleKey(ToggleType key)
	{
		mOptionalToggleKey = key;
	}

	public enum ToggleType
	{
		Hit,
		Dodge,
		Miss,
		Invalid
	}


	#region Ienumerable Methods

	public abstract List<ParamDef> GetParamDefs();

	/// <summary>
	/// Appends the three shared options with null defaults; the subclasses call it at the end of
	/// their static constructors so the shared options follow their own.
	/// </summary>
	protected static void AddParamDefaults(ICollection<ParamDef> paramDefs)
	{
		paramDefs.Add(new ParamDef(PARAM_AUDIO, typeof(AudioClip), null));
		paramDefs.Add(new ParamDef(PARAM_AUDIO_MAP, typeof(AudioClipMap), null));
		paramDefs.Add(new ParamDef(PARAM_FULL_SCREEN_TEXT, typeof(string), null));
	}
	#endregion

	#region Progress & Execute

	/// <summary>
	/// A null entry is logged and the call returns without finishing, so the sequence is not told
	/// this effect is done.
	/// </summary>
	protected void Progress()
	{
		if (entry == null)
		{
			GameLog.LogError("EVENT SEQUENCER WAS NULL IN EFFECT: " + this.name);
			return;
		}
		entry.Finish();
	}

	public void Execute(List<SerializableArg> options, GameObject actingCard, GameObject targetCard, Guid guid)
	{
		// Stored before dispatch so InjectDependentGuid, called later by a subclass, can pass the
		// same guid on to the actor.
		this.guid = guid;
		Execute(options, actingCard, targetCard);
	}

	protected virtual void Execute(List<SerializableArg> options, GameObject actingCard, GameObject targetCard)
	{
		// Reactivated so the subclass's Update and other component callbacks run while the effect
		// waits out its timing.
		if(!this.gameObject.activeSelf)
			this.gameObject.SetActive(true);

		List<ParamDef> paramDefs = GetParamDefs();
		if (paramDefs != null)
		{
			foreach(ParamDef paramDef in paramDefs)
			{
				//If the parameter is not specified in the list, its probably optional.  "Fill" it in with the defaults
				if (!SerializableArgListUtils.ContainsKey(options, paramDef.name))
				{
					// Missing options get their declared default, so the Get calls below and in
					// subclasses find an entry for every declared name.
					SerializableArgListUtils.Add(options, paramDef.name, paramDef.defaultValue);
				}
			}
		}

		AudioClipMap audioMap = SerializableArgListUtils.Get(options, PARAM_AUDIO_MAP).audioClipMapValue;
		// The default for the audio map is null, so nothing is queued unless an option supplies
		// one.
		if (audioMap != null)
		{
			GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(audioMap)); 
		}

		string fullScreenText = SerializableArgListUtils.Get(options,PARAM_FULL_SCREEN_TEXT).stringValue;
		
		// Null or empty text, which is the default, queues no full-screen text event.
		if (!String.IsNullOrEmpty(fullScreenText))
		{
			GameManager.EventManager.QueueEvent(new FullScreenTextEvent(SerializableArgListUtils.Get(options, PARAM_FULL_SCREEN_TEXT).stringValue, 
				FlyText.Style.BONUS, null, false));
		}
	}

	#endregion

	/// <summary>
	/// Returns the doll through a DollLink found in the card's children when there is one.
	/// Otherwise it searches by name built from army type and squad slot. For example, an NPC card
	/// in slot 2 gives "Viz_NPC_Card2". A null card gives null.
	/// </summary>
	public static GameObject GetVisualActor(GameObject card)
	{
		if (card == null)
			return null;
		DollLink dl = card.GetComponentInChildren<DollLink>();	
		if (dl != null)
			return dl.PaperDollInstance;

		GameLog.LogAlways("[AbstractEventEffect] Unable to use DollLink... using GameObject.Find instead.");
		if (CardUtils.GetArmyType(card) == ArmyType.NPC)
			return GameObject.Find("Viz_NPC_Card" + CardUtils.SquadSlot(card));
		else
			return GameObject.Find("Viz_PLAYER_Card" + CardUtils.SquadSlot(card));
	}

	/// <summary>
	/// Gives the actor's EventProgressCallback, if it has one, this effect's entry and guid, so
	/// that callback can report progress on the same sequence step.
	/// </summary>
	protected void InjectDependentGuid(GameObject actor)
	{
		EventProgressCallback progressCallback = actor.GetComponentInChildren<EventProgressCallback>();
		if (progressCallback != null)
		{
			progressCallback.eventSequencer = entry;
			if( progressCallback != null)
				progressCallback.SetGuid(this.guid);
		}
	}

	
	//Returns true if effect can be destroyed
	public virtual bool ShouldCancel(List<SerializableArg> effectArgs, GameObject owner, GameObject target)
	{
		// The base effect never asks to be cancelled; ParticleToggle overrides this.
		return false;
	}

}
