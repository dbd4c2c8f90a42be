/*
 * Shows a parts stack: its name, tier tiles, quantity and image. SetAffinity records the affinity
 * flag and shows or hides both affinity sprites. SetActive shows them only when the card is active
 * and the flag is set, so deactivating hides them without clearing the flag.
 */
using UnityEngine;
using Cytera.Core;

public class PartsController : CardDisplayController
{
	public UITexture partImage;

	public UILabel nameLabel;
	public UILabel countLabel;

	public UISprite selectionGlow;
	
	public UISprite affinityFrame;
	public UISprite affinity;

	private bool _Affinity = false;

	/// <summary>
	/// The name uses the layout optimizer only when both limits are positive; zero or a negative
	/// value in either writes the name as plain text.
	/// </summary>
	public int OptimizeNameWidth = 10;
	public int OptimizeNameHeight = 2;

	public override void SetAffinity(bool state)
	{
		_Affinity = state;
		affinity.gameObject.SetActive(state);
		affinityFrame.gameObject.SetActive(state);
	}

	public override void SetActive(bool state)
	{
		affinityFrame.gameObject.SetActive(state && _Affinity);
		affinity.gameObject.SetActive(state && _Affinity);
	}

	public override void UpdateCard()
	{
		PartsSet part = _model as PartsSet;
		if(part == null)
		{
			GameLog.LogError("[PartsController] Part card controller received a model that was not a PartsSet");
			return;
		}

		if (OptimizeNameHeight > 0 && OptimizeNameWidth > 0)
		{
			NGUIHelper.OptimizeLabelLayout(nameLabel, part.GetName(), OptimizeNameWidth, OptimizeNameHeight);
		}
		else
		{
			nameLabel.text = part.GetName();
		}

		if(GetComponent<TierController>() != null)
		{
			// Tier and maxTier get the same number, so every tile in the tier row is drawn as an
			// on tile.
			GetComponent<TierController>().tier = GetComponent<TierController>().maxTier = GameManager.DataManager.GetTier(part.Prototype.tier).tierNum;
		}
		if(countLabel != null)
		{
			// Quantities of one or less leave the label blank; a stack of 3 shows "3".
			if( part.GetQuantity() > 1 )
			{
				countLabel.text = part.GetQuantity().ToString();
			}
			else
			{
				countLabel.text = string.Empty;	
			}
		}
		if(partImage != null)
		{
			part.ApplyToTexture(partImage, textureSize);
		}
	}
}
