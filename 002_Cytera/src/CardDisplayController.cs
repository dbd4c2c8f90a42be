using UnityEngine;
using Cytera.Core;

/// <summary>
/// Base card controller that provides a common interface for updating the card view 
/// when the card data model changes. The real UI card implementation will inherit 
/// from this interface to define what the common data is and how the view is updated.
/// </summary>
public abstract class CardDisplayController : MonoBehaviour 
{
	protected IInventoryItem _model;

	public AnimatableUIPanel panelId;

	/// <summary>
	/// Assigning null stores the null but leaves the view unchanged; any non-null model redraws the
	/// card at once.
	/// </summary>
	public IInventoryItem model
	{
		get { return _model; }
		set
		{
			_model = value;
			if (_model != null)
			{
				UpdateCard();
			}
		}
	}

	public abstract void UpdateCard();
	public abstract void SetActive(bool state);

	public virtual void SetAffinity(bool state) { }

	/// <summary>
	/// This is evaluated once per instance at construction time, so phones get small textures;
	/// detail and helper cards override it to Normal.
	/// </summary>
	protected TextureResourceId.Size textureSize = (DeviceProfileManager.CurrentScreenCategory == DeviceScreenCategory.SD) ? TextureResourceId.Size.Small : TextureResourceId.Size.Normal;
}

public class CrateController : CardDisplayController
{
	public UITexture crateImage;

	public UILabel nameLabel;
	public UILabel costLabel;

	public UISprite selectionGlow;
	
	public override void SetActive(bool state)
	{
	}

	public override void UpdateCard()
	{
		// A model of the wrong type is logged and the view is left as it was.
		PackSet pack = _model as PackSet;
		if(pack == null)
		{
			GameLog.LogError("[CrateController] Crate card controller received a model that was not a PackSet");
			return;
		}

		nameLabel.text = pack.GetName();
		costLabel.text = pack.GetQuantity().ToString();

		if(crateImage != null)
		{
			pack.ApplyToTexture(crateImage,textureSize);
		}
	}
}
