/*
 * Spawns a particle prefab on a card's doll after a delay, then finishes the sequence step.
 * Execute reads the options, picks the card, and resolves the attach point, which is either the
 * doll root or a spine bone. Once the delay passes, Update instantiates the prefab and calls
 * Progress. It destroys this object when no children remain. On player cards the spawned object
 * moves to a UI effects layer and copies the attach point's pose. On other cards this object
 * itself is reparented under the attach point. An end-of-battle listener removes leftover
 * instances that have no parent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ParticleToggle : AbstractEventEffect
{
	private const string PARAM_PARTICLE_EFFECT_TRANSFORM	= "Paricle Effect Transform";
	private const string PARAM_TIME_DELTA					= "Time Delta";
	private const string PARAM_PLAY_ON_TARGET				= "Play On Target";
	private const string PARAM_PLAY_ONLY_ON_OWNER			= "Play Only On Owner";
	private const string PARAM_PLAY_IN_FRONT				= "Play In Front";
	private const string PARAM_PLAY_ON_SPINE				= "Play On Spine";
	

	private static List<ParamDef> _paramDefs;

	private Transform mParticle;
	private float	  mParamHitDelta;
	/// <summary>
	/// Guards the one-time spawn and Progress call, and enables the child-count cleanup in Update.
	/// </summary>
	private bool	  mHitDone = false;
	private float	  mInitTime;
	

	private Transform mParticleTransform;
	private bool	  mAppliedOnPlayer;
	private bool	  mPlayInFront;
	private bool	  mPlayOnSpine;
	private GameObject mAppliedCard;

	static ParticleToggle()
	{
		_paramDefs = new List<ParamDef>();
		_paramDefs.Add(new ParamDef(PARAM_PARTICLE_EFFECT_TRANSFORM,	typeof(Transform), null));
		_paramDefs.Add(new ParamDef(PARAM_TIME_DELTA,					typeof(float), 0));
		_paramDefs.Add(new ParamDef(PARAM_PLAY_ON_TARGET,				typeof(bool), false));
		_paramDefs.Add(new ParamDef(PARAM_PLAY_IN_FRONT,				typeof(bool), false));
		_paramDefs.Add(new ParamDef(PARAM_PLAY_ONLY_ON_OWNER,			typeof(bool), false));
		_paramDefs.Add(new ParamDef(PARAM_PLAY_ON_SPINE,				typeof(bool), false));
		
		AddParamDefaults(_paramDefs);
	}

	/// <summary>
	/// Registered in Start and detached in OnDestroy, so the listener lives exactly as long as this
	/// component.
	/// </summary>
	private void Start()
	{
		BattleHelper.BattleEventManager.AddListener<EndBattleEvent>(EndBattleHandler);
	}

    private void OnDestroy()
    {
        BattleHelper.BattleEventManager.DetachListener<EndBattleEvent>(EndBattleHandler);
    }

	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}

	public override bool ShouldCancel(List<SerializableArg> effectArgs, GameObject owner, GameObject target)
	{
		// Cancels only when the option is present and true and the owner and target are different
		// cards.
		return SerializableArgListUtils.ContainsKey(effectArgs, PARAM_PLAY_ONLY_ON_OWNER) && SerializableArgListUtils.Get(effectArgs, PARAM_PLAY_ONLY_ON_OWNER).boolValue && 
			owner != target;
	}

	public GameObject GetAppliedCard(List<SerializableArg> effectArgs, GameObject owner, GameObject target)
	{
		// Uses the same choice as Execute: the target card when Play On Target is true, otherwise
		// the owner.
		return SerializableArgListUtils.Get(effectArgs, PARAM_PLAY_ON_TARGET).boolValue ? 
			target : owner;
	}

	void Update()
	{
		// For example, with an init time of 5.0 and a delta of 0.2, this runs on the first frame
		// after 5.2. Progress is called even when no particle prefab was given.
		if (!mHitDone && Time.time - mInitTime > mParamHitDelta)
		{
			mHitDone = true;
			
			ProcessParticle();
			
			Progress();

		}
		
		// The spawned particle is the only child added here, so the object goes once that child is
		// gone; with no prefab it is destroyed in the same Update.
		if (mHitDone && transform.childCount == 0)
		{
			Destroy(this.gameObject);
		}
	}

	private void ProcessParticle()
	{
		if (mParticle == null) return;
		Transform newT = (Transform)Instantiate(mParticle);		

		if (mAppliedOnPlayer)
		{
			SetLayer(newT, "UI 3D Effects");
		}

        newT.SetParentWithoutTransforming(transform);

		if (!mAppliedOnPlayer)
		{
			// Moving this object under the attach point makes the spawned particle follow the
			// doll.
			transform.SetParentWithoutTransforming(mParticleTransform);
			if (mPlayInFront)
			{
                // Pushes the effect toward the doll's front by the collider's z extent. For
                // example, an extent of 0.3 with no rotation gives a local position of (0, 0,
                // -0.3).
                Collider collider = mAppliedCard.GetComponent<DollLink>().PaperDollInstance.GetComponent<Collider>();
				if (collider != null)
                    newT.localPosition = (collider.transform.localRotation * Vector3.back) * collider.bounds.extents.z;

			}
		}
        else
        {
            // Player effects copy the attach point's world pose once and then stay with this
            // object rather than following the doll.
            newT.position = mParticleTransform.position;
            newT.rotation = mParticleTransform.rotation;
        }
	}

	private void SetParticleColor(Transform parent, Color color)
	{
		for (int i = 0; i < parent.childCount; i++)
			SetParticleColor(parent.GetChild(i), color);

		ParticleAnimator    particleAnimator = parent.GetComponent<ParticleAnimator>();

		if (particleAnimator != null)
		{
			Color[] newAnimationColors = particleAnimator.colorAnimation;

			for (int i = 0; i < 5; i++)
			{
				newAnimationColors[i] = color;
				newAnimationColors[i].a	= particleAnimator.colorAnimation[i].a;

				newAnimationColors[i].r = Mathf.Min(newAnimationColors[i].r + particleAnimator.colorAnimation[i].g, 1);
				newAnimationColors[i].g = Mathf.Min(newAnimationColors[i].g + particleAnimator.colorAnimation[i].g, 1);
				newAnimationColors[i].b = Mathf.Min(newAnimationColors[i].b + particleAnimator.colorAnimation[i].g, 1);
			}
			particleAnimator.colorAnimation = newAnimationColors;
		}
	}

	///<summary>
	///Goes through parent and all of its children and changes their layer to specified layer.
	///</summary>
	public  void SetLayer(Transform parent, string layer)
	{
		// Recurses into the children first, so the whole hierarchy ends on the same layer.
		for (int i = 0; i < parent.childCount; i++)
			SetLayer(parent.GetChild(i), layer);
			
		parent.gameObject.layer = LayerMask.NameToLayer(layer);
	}
	
	protected override void Execute (List<SerializableArg> options, GameObject actingCard, GameObject targetCard)
	{
		base.Execute (options, actingCard, targetCard);

		mParamHitDelta  = SerializableArgListUtils.Get(options, PARAM_TIME_DELTA).floatValue;
		mParticle	    = SerializableArgListUtils.Get(options, PARAM_PARTICLE_EFFECT_TRANSFORM).transformValue;
		mAppliedCard    = SerializableArgListUtils.Get(options, PARAM_PLAY_ON_TARGET).boolValue ? targetCard : actingCard;
		mPlayInFront    = SerializableArgListUtils.Get(options, PARAM_PLAY_IN_FRONT).boolValue;
		mPlayOnSpine    = SerializableArgListUtils.Get(options, PARAM_PLAY_ON_SPINE).boolValue;
       GameObject dollInstance = AbstractEventEffect.GetVisualActor(mAppliedCard);
		// Bone fallback order is Spine1, spine, head, body, and finally the doll root itself.
		if (mPlayOnSpine)
		{
			PaperDollHandler handler = dollInstance.GetComponent<PaperDollHandler>();		
			Transform spine = handler.FindBone("Spine1", null);
			if (spine == null)		spine = handler.FindBone("spine", null);
			if (spine == null)		spine = handler.FindBone("head", null);
			if (spine == null)		spine = handler.FindBone("body", null);
			if (spine == null)		spine = dollInstance.transform;
			
			mParticleTransform = spine;
		}
		else
		{	
			mParticleTransform = dollInstance.transform;
		}
		
		// Decides which placement branch ProcessParticle takes.
		mAppliedOnPlayer  = (CardUtils.GetArmyType(mAppliedCard) == ArmyType.PLAYER);
		
		// Starts the delay clock that Update compares against the Time Delta option.
		mInitTime = Time.time;
	}

    /// <summary>
    /// Auto destroys effect if there is no parent attached.  
    /// </summary>
    private bool EndBattleHandler(EndBattleEvent evt) 
    {
        // Only instances that match the check remove themselves; every other instance ignores the
        // end of battle.
        if (Hack_AutoRemoveFix() == true) 
        {
            Destroy(this.gameObject);
        }
        return false; 
    }

    /// <summary>
    /// Detects an effect left without a parent whose power belongs to a "darth0" card.
    /// </summary>
    /// <returns>True = Needs to be removed, False, do nothing</returns>
    private bool Hack_AutoRemoveFix() 
    {
        // The conditions are ordered so each null test guards the call after it; all four must
        // hold for removal.
        if (transform.parent == null &&
            mParentPower != null &&
            mParentPower.Owner() != null &&
            CardUtils.GetCardInstance(mParentPower.Owner()).GetPrototypeId().Contains("darth0") == true)
            return true;
        return false;
    }
}
