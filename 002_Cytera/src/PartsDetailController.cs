/*
 * Detail version of the parts card. It forces normal-size textures and checks the model is a
 * PartsSet. It runs the base parts update, then sets the frame title to the part name, fills the
 * description and blanks the optional status label.
 */
using System;
using Cytera.Core;
using UnityEngine;

public class PartsDetailController : PartsController
{
	public UIPanel cardPanel;
	public UILabel statusLabel;
	public UILabel descriptionLabel;
	public UISprite modalBackground;
	public UILabel frameTitle;

	public override void UpdateCard ()
	{
		textureSize = TextureResourceId.Size.Normal;

		PartsSet part = _model as PartsSet;
		if(part == null)
		{
			GameLog.LogError("[PartsDetailController] Part detail card controller received a model that was not a PartsSet");
			return;
		}

		// The base update runs first, so name, tier, count and image come from PartsController
		// before the detail fields.
		base.UpdateCard ();
		frameTitle.text = part.GetName();

		descriptionLabel.text = part.Description();
		if (statusLabel != null)
		{
			statusLabel.text = String.Empty;
		}
	}
}
