/*
 * Shows a card's portrait, stats, level, experience bar and special power name, and refreshes them
 * in Update whenever dirty is set and a prototype is present. Activate picks the source: a player
 * card instance gives its own stats and power, while a bare prototype gives base stats at level 1
 * and its first listed power.
 */
using UnityEngine;

public class CardEvolvePortrait : MonoBehaviour
{
	public UISprite portrait;
	public UILabel powerLabel;
	public UILabel levelLabel;
	public UILabel AttackLabel;
	public UILabel HealthLabel;
	public UISlider xpBar;
	
	PlayerCardInstance _cardInstance;
	CardPrototype _cardPrototype;
	
	/// <summary>
	/// Nothing here clears this flag, so Update rewrites every widget each frame while it is true.
	/// </summary>
	public bool dirty = false;

	/// <summary>
	/// Keeps both the instance and its prototype: the prototype supplies the image and the instance
	/// supplies the live stats.
	/// </summary>
	public void Activate(PlayerCardInstance cardInstance)
	{
		_cardInstance = cardInstance;
		_cardPrototype = cardInstance.GetPrototype();
	}

	/// <summary>
	/// Drops any card instance set earlier, so Update shows the prototype's base stats.
	/// </summary>
	public void Activate(CardPrototype cardPrototype)
	{
		_cardInstance = null;
		_cardPrototype = cardPrototype;
	}
	
	void Update()
	{
		if(dirty && _cardPrototype != null)
		{
			//Update Image
			portrait.spriteName = _cardPrototype.portraitImg;
			
			//Update Labels
			PowerPrototype specialPower = null;
			if(_cardInstance != null)
			{
				HealthLabel.text = _cardInstance.HP.ToString();
				AttackLabel.text = _cardInstance.Attack.ToString();
				levelLabel.text = _cardInstance.Level.ToString();
				xpBar.value = _cardInstance.LevelProgress;
				specialPower = _cardInstance.GetSpecialPower();
			}
			else
			{
				HealthLabel.text = _cardPrototype.hp.ToString();
				AttackLabel.text = _cardPrototype.attack.ToString();
				levelLabel.text = "1";
				xpBar.value = 0f;
				//get first power;
				if(_cardPrototype.activePowers.Count > 0)
				{
					string firstPowerId = _cardPrototype.activePowers[0];
					specialPower = GameManager.DataManager.GetPower(firstPowerId);
				}
			}
			
			// When no power is found, the power label keeps whatever text it had before.
			if(specialPower != null)
			{
				powerLabel.text = GameManager.TextManager.GetText(specialPower.powerName);
			}
		}
	}

}
