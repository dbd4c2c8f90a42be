/*
 * Fires a projectile from the acting card toward the target card and spawns an optional tinted hit
 * particle when its animation reaches the hit point. Execute reads the effect's arguments, places
 * and aims the projectile in one of three ways (screen-centred, from portraits, or from the
 * shooter's weapon or a screen point), tints materials and light, then sets mExecuted. Update
 * polls the first child Animation, runs ProcessParticle and Progress once when the hit time
 * passes, and destroys the object when the clip stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleProjectile : AbstractEventEffect
{
	private const string PARAM_SHOOT_FROM = "Shoot From Portraits";
	private const string PARAM_SCREEN_BOUND = "Screen Bound";
	private const string PARAM_GROUND_BOUND = "Ground Bound";
	private const string PARAM_COLOR = "Color";
	private const string PARAM_HIT_DELTA = "Hit Negative Delta Time";
	private const string PARAM_RANDOM_UV_X = "Random UV Blast Count";
	private const string PARAM_HIT_PARTICLE = "On-Hit Particle";
	private const string PARAM_MISSED = "Missed";
	private const string PARAM_ALLOW_MISSED = "Allow Missed";
	private const string PARAM_CARD_ANIMATION_CLIP = "Card aniamtion clip";

	private static List<ParamDef> _paramDefs = new List<ParamDef>();
	
	private float mParamHitDelta;
	private int mRandomUVX;
	private Animation mAnimation;
	private Transform mHitParticle;
	private Vector3 mHitParticlePosition;
	private Color mColor;
	/// <summary>
	/// Guards the hit so ProcessParticle and Progress run at most once per execution.
	/// </summary>
	private bool mHitDone;
	private bool mMissed;
	private bool mExecuted;

	public GameObject mActingCard;
	public GameObject mTargetCard;
	public Light tintedLight;
	public bool causesHit;

	#region Parameter Defs - NEW! ALL EFFECTS NEED THIS!
	static SimpleProjectile()
	{
		_paramDefs.Add(new ParamDef(PARAM_COLOR, typeof(Color), Color.white));
		_paramDefs.Add(new ParamDef(PARAM_SHOOT_FROM, typeof(bool), true));
		_paramDefs.Add(new ParamDef(PARAM_HIT_DELTA, typeof(float), 0));
		_paramDefs.Add(new ParamDef(PARAM_RANDOM_UV_X, typeof(int), 1));	//	If > 1 we will apply a random u offset based on this random value!
		_paramDefs.Add(new ParamDef(PARAM_HIT_PARTICLE, typeof(Transform)));
		_paramDefs.Add(new ParamDef(PARAM_GROUND_BOUND, typeof(bool), false));
		_paramDefs.Add(new ParamDef(PARAM_SCREEN_BOUND, typeof(bool), false));
		_paramDefs.Add(new ParamDef(PARAM_MISSED, typeof(bool), false));
		_paramDefs.Add(new ParamDef(PARAM_ALLOW_MISSED, typeof(bool), true));
		_paramDefs.Add(new ParamDef(PARAM_CARD_ANIMATION_CLIP, typeof(string), string.Empty));

		AddParamDefaults(_paramDefs); //This must be done on all effects!
	}

	public override List<ParamDef> GetParamDefs()
	{
		return(_paramDefs);
	}
	#endregion

	/// <summary>
	/// Recursively switches every renderer and light in the hierarchy, so a hidden effect still
	/// runs its timing without being seen.
	/// </summary>
	private void SetVisualsVisibility(Transform what, bool state)
	{
		for (int c = 0; c < what.childCount; ++c)
		{
			SetVisualsVisibility(what.GetChild(c), state);
		}
		if (what.renderer != null)
		{
			what.renderer.enabled = state;
		}
		if (what.light != null)
		{
			what.light.enabled = state;
		}
	}

	protected override void Execute(List<SerializableArg> options, GameObject actingCard, GameObject targetCard)
	{
		mActingCard = actingCard;
		mTargetCard = targetCard;

		// mHiddenVisual is injected by the delayed reaction before execution; hidden effects also
		// skip the hit particle.
		if (mHiddenVisual)
		{
			SetVisualsVisibility(transform, false);
		}

		Animation[] animations = GetComponentsInChildren<Animation>(true);

		if (animations.Length > 0)
		{
			mAnimation = animations[0];
		}

		if (mAnimation != null && !mAnimation.isPlaying)
		{
			mAnimation.Play();
		}

		base.Execute(options, actingCard, targetCard);

		mHitDone = false;

		bool shootFromPortraits = SerializableArgListUtils.Get(options, PARAM_SHOOT_FROM).boolValue;
		bool screenBound = SerializableArgListUtils.Get(options, PARAM_SCREEN_BOUND).boolValue;
		// The hit particle is read only when the base class enables target effects; otherwise it
		// stays null and nothing spawns.
		mHitParticle = mTargetEffectEnabled ? SerializableArgListUtils.Get(options, PARAM_HIT_PARTICLE).transformValue : null;
		// Must be set before any CalculateEndPosition call, which reads it. A miss needs Allow
		// Missed plus either a forced miss or the Missed argument.
		mMissed = SerializableArgListUtils.Get(options, PARAM_ALLOW_MISSED).boolValue && (mForceMissed || SerializableArgListUtils.Get(options, PARAM_MISSED).boolValue);
		bool groundBound = SerializableArgListUtils.Get(options, PARAM_GROUND_BOUND).boolValue;

		// The hit event is queued as soon as the projectile fires, not when the hit particle
		// appears.
		if (causesHit)
		{
			BattleHelper.BattleEventManager.QueueEvent(new ProjectileHitEvent(targetCard));
		}

		// Screen-bound projectiles sit at the viewport centre 2.5 units in front of the main
		// camera and face along its view.
		if (screenBound)
		{
			transform.position = CalculateScreenBoundPosition();
			
			var forward = Camera.main.transform.forward;

			if (mHitParticle != null)
			{
				mHitParticlePosition = CalculateEndPosition(targetCard);
			}

			transform.rotation = Quaternion.LookRotation(forward.normalized);
			transform.parent = null;
		}
		else
		{
			// The start point is only used for aiming: the projectile is placed at the end point
			// and faces away from the shooter along the start-to-end line.
			if (shootFromPortraits)
			{
				var startPosition = CalculateStartPosition(actingCard, true);

				var cardAnimationName = SerializableArgListUtils.Get(options, PARAM_CARD_ANIMATION_CLIP).stringValue;

				// The named clip plays on the Animation under the acting doll's
				// LocalContainer/PortraitContainer/EventAnimations path.
				if(cardAnimationName != string.Empty)
				{
					var portrait = actingCard.GetComponent<DollLink>().PaperDollInstance.transform.Find("LocalContainer").Find("PortraitContainer").Find("EventAnimations");
					var portraitAnimation = portrait.animation;
					if(portraitAnimation != null)
					{					
						portraitAnimation.Play(cardAnimationName);
					}
				}

				transform.position = CalculateEndPosition(targetCard, groundBound);

				var forward = transform.position - startPosition;

				transform.rotation = Quaternion.LookRotation(forward.normalized);
				transform.parent = null;
			}
			else
			{
				transform.position = CalculateStartPosition(actingCard, false);

				var endPosition = CalculateEndPosition(targetCard, groundBound);

				var forward = endPosition - transform.position;
				
				transform.rotation = Quaternion.LookRotation(forward.normalized);
				transform.parent = null;
			}

			// In both non-screen branches the hit particle spawns where the projectile was placed:
			// at the target for portrait shots, at the start point otherwise.
			mHitParticlePosition = transform.position;
		}

		mColor = SerializableArgListUtils.Get(options, PARAM_COLOR).colorValue;

		mParamHitDelta = SerializableArgListUtils.Get(options, PARAM_HIT_DELTA).floatValue;

		mRandomUVX = SerializableArgListUtils.Get(options, PARAM_RANDOM_UV_X).intValue;

		// Picks a random frame of a horizontal strip: with a count of 4 and texture scale x of
		// 0.25, the int Range gives 0 to 3, shifting the offset by 0, 0.25, 0.5 or 0.75 on the
		// renderer's own material instance.
		if(mRandomUVX > 1)
		{
			var renderer = transform.GetChild(0).GetChild(0).renderer;

			if(renderer == null)
			{
				renderer = transform.GetChild(0).GetChild(0).GetChild(0).renderer;
			}

			var material = renderer.material;

			float offset = UnityEngine.Random.Range(0, mRandomUVX) * material.mainTextureScale.x;

			material.mainTextureOffset += new Vector2(offset, 0);
		}
		
		tintedLight = transform.GetComponentInChildren<Light>();
		
		if (tintedLight != null)
		{
			tintedLight.color = mColor;
		}

		SetTintColor(transform, mColor);

		mExecuted = true;
	}

	/// <summary>
	/// Sets _TintColor on every material of every renderer below parent; renderer.materials yields
	/// per-renderer instances, leaving shared materials unchanged.
	/// </summary>
	private void SetTintColor(Transform parent, Color color)
	{
		for (int c = 0; c < parent.childCount; ++c)
		{
			SetTintColor(parent.GetChild(c), color);
		}

		if (parent.gameObject.renderer != null)
		{
			foreach(var material in parent.gameObject.renderer.materials)
			{
				material.SetColor("_TintColor", color);
			}
		}
	}

	private Vector3 CalculateScreenBoundPosition()
	{
		return Camera.main.ViewportToWorldPoint(Vector3.one * 0.5f + Vector3.forward * 2.5f);
	}

	/// <summary>
	/// Player targets: the doll position, moved 0.6 units along the UI camera's forward, is mapped
	/// through UI viewport coordinates into the main camera's world; a miss snaps viewport x to the
	/// left or right edge.
	/// </summary>
	private Vector3 CalculateEndPosition(GameObject targetCard, bool groundBound = false)
	{
		GameObject dollInstance = targetCard.GetComponent<DollLink>().PaperDollInstance;

		ArmyType actorType = CardUtils.GetArmyType(targetCard);

		if(actorType == ArmyType.Player)
		{
			Vector3 doll_positon = dollInstance.transform.position + UICamera.mainCamera.transform.forward * 0.6f;
			Vector3 viewPosition = UICamera.mainCamera.WorldToViewportPoint(doll_positon);
			if(mMissed)
			{
				viewPosition.x = UnityEngine.Random.value >= 0.5f ? 0 : 1;
			}
			return Camera.main.ViewportToWorldPoint(viewPosition);
		}

		//	PVE :D
		if (dollInstance == null || mMissed)
		{
			// By operator precedence x is 0.15 or 0.85, at viewport height 0.8 and 4 units from
			// the camera.
			return Camera.main.ViewportToWorldPoint(new Vector3(UnityEngine.Random.value >= 0.5f ? 0.15f : 0.8f + 0.05f, 0.8f, 4f));
		}

		PaperDollHandler paperDoll = dollInstance.GetComponentInChildren<PaperDollHandler>();

		if(groundBound)
		{
			return paperDoll.CalculateUIWorldPosition(0, groundBound);
		}

		return paperDoll.CalculateUIWorldPosition(0.5f, false) - Vector3.up * 0.1f;
	}

	/// <summary>
	/// Returns the standard power index matching the effect's name, which the delayed reaction sets
	/// to its template name, or 0 when the lookup gives -1.
	/// </summary>
	private static int GetWeaponIndex(string effectName, PowerSet powerSet)
	{
		int powerIndex = powerSet.GetStandardPowerIndex(effectName);
		
		if (powerIndex == -1)
		{
			powerIndex = 0;
		}

		return powerIndex;
	}

	private Vector3 CalculateStartPosition(GameObject actingCard, bool shootFromPortraits)
	{
		ArmyType actorType = CardUtils.GetArmyType(actingCard);

		GameObject dollInstance = actingCard.GetComponent<DollLink>().PaperDollInstance;

		if(actorType == ArmyType.NPC)
		{
			PowerSet powerSet = actingCard.GetComponent<PowerSet>();

			int powerIndex = GetWeaponIndex(name, powerSet);

			Vector3 weapon_position = dollInstance.GetComponentInChildren<PaperDollHandler>().FindTargetPosition("weapon" + powerIndex, 0, 0);

			// A zero vector counts as not found, so the weapon0 point is used instead.
			if(weapon_position.Equals(Vector3.zero) == true)
			{
				weapon_position = dollInstance.GetComponentInChildren<PaperDollHandler>().FindTargetPosition("weapon" + 0, 0, 0);
			}

			return weapon_position;
		}
		else
		{
			if (shootFromPortraits)
			{
				Vector3 doll_positon = dollInstance.transform.position + UICamera.mainCamera.transform.forward * 1f;
				Vector3 viewPosition = UICamera.mainCamera.WorldToViewportPoint(doll_positon);
				Vector3 worldPosition = Camera.main.ViewportToWorldPoint(viewPosition);
				return worldPosition;
			}
			else
			{
				// x is half the screen width and y a quarter of the width, in whole pixels: a
				// 1920-wide screen gives (960, 480), just past the near clip plane.
				var pressPosition = new Vector3(Screen.width / 2, Screen.width / 4, 1 + Camera.main.nearClipPlane);
				return Camera.main.ScreenToWorldPoint(pressPosition);
			}
		}
	}

	private void Update()
	{
		if (!mExecuted)
			return;

		if (mAnimation != null)
		{
			if (!mAnimation.isPlaying)
			{
				// With a non-negative hit delta, the clip's end fires any pending hit and destroys
				// the projectile; a negative delta waits here for mHitDone.
				if (mParamHitDelta >= 0 || mHitDone)
				{
					if (!mHitDone)
					{
						mHitDone = true;
						ProcessParticle();
						Progress();
					}

					Destroy(gameObject);

					return;
				}
			}

			// The hit fires once clip time passes length minus delta: a 1.0 s clip with delta 0.2
			// hits at 0.8 s, before the clip ends.
			if (!mHitDone && mAnimation[mAnimation.clip.name].time > mAnimation[mAnimation.clip.name].length - mParamHitDelta)
			{
				mHitDone = true;
				ProcessParticle();
				Progress();
			}
		}
	}
	
	/// <summary>
	/// Recolours the five colorAnimation entries of each legacy ParticleAnimator, keeping alpha and
	/// raising each channel by the entry's old green, clamped to 1: (0.5, 0.2, 0) with old green
	/// 0.3 becomes (0.8, 0.5, 0.3).
	/// </summary>
	private void SetParticleColor(Transform parent, Color color)
	{
		for (int c = 0; c < parent.childCount; ++c)
		{
			SetParticleColor(parent.GetChild(c), color);
		}

		ParticleAnimator animator = parent.GetComponent<ParticleAnimator>();

		if (animator != null)
		{
			Color[] colors = animator.colorAnimation;
			for (int c = 0; c < 5; ++c)
			{
				colors[c] = color;
				colors[c].a = animator.colorAnimation[c].a;

				colors[c].r = Mathf.Min(colors[c].r + animator.colorAnimation[c].g, 1);
				colors[c].g = Mathf.Min(colors[c].g + animator.colorAnimation[c].g, 1);
				colors[c].b = Mathf.Min(colors[c].b + animator.colorAnimation[c].g, 1);
			}
			animator.colorAnimation = colors;
		}
	}

	private void SetParticleEmit(Transform parent, bool state)
	{
		for (int c = 0; c < parent.childCount; ++c)
		{
			SetParticleEmit(parent.GetChild(c), state);
		}

		ParticleEmitter emitter = parent.GetComponent<ParticleEmitter>();

		if (emitter != null)
		{
			emitter.emit = state;
		}
	}

	/// <summary>
	/// Spawns the hit particle at the stored hit position with the projectile's rotation and
	/// recolours it with the projectile colour.
	/// </summary>
	private void ProcessParticle()
	{
		if (mHitParticle != null && !mHiddenVisual)
		{
			Transform hitParticle = (Transform)Instantiate(mHitParticle, mHitParticlePosition, this.transform.rotation);

			SetParticleColor(hitParticle, mColor);
		}
	}

	/// <summary>
	/// A projectile aimed at its own owner is cancelled; the delayed reaction then destroys it
	/// without executing.
	/// </summary>
	public override bool ShouldCancel(List<SerializableArg> effectArgs, GameObject owner, GameObject target)
	{
		return owner == target;
	}
}
