/*
 * Shows a card instance on a portrait card: stats, level, tier, portrait, powers and XP. The
 * attack, health, level and maxLevel setters write straight through to their labels and the level
 * bar. UpdateCard refreshes the view by assigning those properties, then loads the portrait only
 * when its texture id changes. It picks the powers by a fallback rule and hands them to virtual
 * hooks that subclasses fill in.
 */
using System;
using Cytera.Core;
using UnityEngine;

public class PortraitCardController : CardDisplayController
{
	public UILabel AttackLabel;
	public UILabel HealthLabel;
	public UITexture portrait;
	public UILabel powerLabel;

	public UILabel levelLabel;
	public UISprite xpBar;
	
	public UISprite levelBar;
	public Transform levelBarSlice;
	public Transform CardContainer;

	public UISprite affinity;
	private bool _Affinity = false;

	public Transform levelBarContent;

	private int _attack;
	private int _health;

	/// <summary>
	/// Remembers the last texture id applied, so repeated updates with the same portrait skip
	/// reloading.
	/// </summary>
	private string lastPortraitSet = String.Empty;
	
	private int _maxLevel = -1;
	public int maxLevel
	{
		get
		{
			return _maxLevel;
		}
		set
		{
			_maxLevel = value;
			if(levelLabel != null)
			{
				levelLabel.text = String.Empty+_level;
			}
			if(levelBar != null)
			{
				UpdateLevelBar();
			}
		}
	}

	private int _level = -1;
	public int level
	{
		get
		{
			return _level;
		}
		set
		{
			_level = value;
			if(levelLabel != null)
			{
				levelLabel.text = String.Empty+_level;
			}
			if(levelBar != null)
			{
				UpdateLevelBar();
			}
		}
	}

	public void UpdateLevelBar()
	{

		// Nothing is drawn until both level and maxLevel are non-negative; UpdateCard sets level
		// first, so the bar settles once maxLevel is assigned.
		if(_maxLevel < 0 || _level < 0) return;

		// Only filled sprites have a fill amount to drive.
		if(levelBar.type != UISprite.Type.Filled) return;

		// Fill is level over max, for example level 3 of 10 gives 0.3.
		levelBar.fillAmount = (float)_level/(float)_maxLevel;
		
		if(levelBarSlice != null)
		{
			// Existing children are reused first. Those at indices at or past maxLevel are hidden,
			// and the rest are reset and rotated. The second loop instantiates slices for the
			// remaining indices. With maxLevel 8 and 5 existing children, 3 slices are created and
			// each slice i sits at 45 times i degrees.
			int i = 0;
			for(;i<levelBar.transform.childCount;i++)
			{
				if(i >= _maxLevel)
				{
					levelBar.transform.GetChild(i).gameObject.SetActive(false);
					continue;
				}
				GameObject slice = levelBar.transform.GetChild(i).gameObject;
				slice.transform.localRotation = Quaternion.AngleAxis(360.0f/(float)_maxLevel*(float)i, Vector3.forward);
				// The index is zero-padded to four digits, for example 0003_baseSlice.
				slice.name = String.Format("{0:D4}_baseSlice",i);
				slice.transform.localScale = Vector3.one;
				slice.transform.localPosition = Vector3.zero;
				slice.transform.localRotation = Quaternion.AngleAxis(360.0f/(float)_maxLevel*(float)i, Vector3.forward);
				slice.SetActive(true);
			}
			for(;i<_maxLevel;i++)
			{
				GameObject slice = GameObject.Instantiate(levelBarSlice.gameObject) as GameObject;
				slice.SetActive(true);
				slice.transform.parent = levelBar.transform;
				slice.name = String.Format("{0:D4}_baseSlice",i);
				slice.transform.localScale = Vector3.one;
				slice.transform.localPosition = Vector3.zero;
				slice.transform.localRotation = Quaternion.AngleAxis(360.0f/(float)_maxLevel*(float)i, Vector3.forward);
			}
		}
	}

	public int attack
	{
		get
		{
			return _attack;
		}
		set
		{
			_attack = value;
			if(AttackLabel != null)
			{
				AttackLabel.text = _attack.ToString();
			}
		}
	}

	public int health
	{
		get
		{
			return _health;
		}
		set
		{
			_health = value;
			if(HealthLabel != null)
			{
				HealthLabel.text = _health.ToString();
			}
		}
	}

	public override void SetAffinity(bool state)
	{
		_Affinity = state;
		affinity.gameObject.SetActive(state);
	}

	public override void SetActive(bool state)
	{
		affinity.gameObject.SetActive(state && _Affinity);
	}

	public override void UpdateCard ()
	{
		BaseCardInstance card = _model as BaseCardInstance;
		if(card == null)
		{
			GameLog.LogError("[PortraitCardController] Portrait card controller received a model that was not a BaseCardInstance");
			return;
		}
		
		health = card.HP;
		attack = card.Attack;
		level = card.Level;
		maxLevel = card.MaxLevel;
		if(GetComponent<TierController>() != null)
		{
			GetComponent<TierController>().tier = card.GetTier().tierNum;
			GetComponent<TierController>().maxTier = card.GetMaxTier();
		}

		if(portrait == null)
		{
			GameLog.LogError("[PortraitCardController] UITexture not linked in prefab. MUST FIX.");
		}
		else
		{
			string portraitTextureId = card.GetTextureId();
			
			// The texture is cleared and reapplied only when the id differs from the last one
			// applied.
			if ( lastPortraitSet != portraitTextureId )
			{
				portrait.mainTexture = null;
				card.ApplyToTexture( portrait, textureSize );
				
				lastPortraitSet = portraitTextureId;
			}
		}
		
		// Fallback rule: with no powers at all, the standard power goes in the special slot and
		// the passive slot stays empty. With only a special power, the standard power fills the
		// passive slot. With only a passive power, it moves to the special slot and the standard
		// power fills the passive slot.
		var specialPower = card.GetSpecialPower();
		var passivePower = card.GetPassivePower();
		
		// Implement the power fallback
		if ( passivePower == null && specialPower == null )
		{
			specialPower = card.GetStandardPower();
		}
		else if ( passivePower == null )
		{
			passivePower = card.GetStandardPower();
		}
		else if ( specialPower == null )
		{
			specialPower = card.GetPassivePower();
			passivePower = card.GetStandardPower();
		}

		SetSpecialPower(specialPower);
		SetPassivePower(passivePower);

		// The XP bar is only set for player-owned cards whose bar sprite is a filled type.
		if(model is PlayerCardInstance && xpBar != null && xpBar.type == UISprite.Type.Filled)
		{
			xpBar.fillAmount = ((PlayerCardInstance)model).LevelProgress;
		}
	}

	/// <summary>
	/// Empty here; subclasses such as the detail card override these to show powers.
	/// </summary>
	protected virtual void SetSpecialPower(PowerPrototype specialPower)
	{

	}

	protected virtual void SetPassivePower(PowerPrototype passivePower)
	{

	}
}
