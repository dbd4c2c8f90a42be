/*
 * Colors card widgets by tier and builds a row of tier tiles. Tiers are 1-based, and tier n uses
 * tierColor[n-1]. Setting tier recolors the frames, the detail label (keeping its alpha) and the
 * detail frames at half brightness. Setting tier or maxTier also rebuilds the tiles when a
 * container is set. With AutonomyEnabled, Start sets tier 2 by itself.
 */
using System;
using UnityEngine;

public class TierController : MonoBehaviour
{
	/// <summary>
	/// Five colors cover tiers 1 to 5; tier n uses entry n-1.
	/// </summary>
	public Color[] tierColor =
	{
		new Color(216.0f/255.0f,216.0f/255.0f,216.0f/255.0f),
		new Color(253.0f/255.0f,212.0f/255.0f,87.0f/255.0f),
		new Color(116.0f/255.0f,241.0f/255.0f,0.0f/255.0f),
		new Color(246.0f/255.0f,88.0f/255.0f,1.0f/255.0f),
		new Color(0.0f/255.0f,102.0f/255.0f,255.0f/255.0f),
	};

	public Transform tierContainer;
	public Transform tierOn;
	public Transform tierOff;
	
	public UISprite[] detailFrame = new UISprite[4];
	public UISprite cardFrame;
	public UISprite tierFrame;
	public UISprite powerFrame;
	
	public UILabel detailFrameLabel;

	private int _tier = -1;
	private int _maxTier = -1;
	
	public bool AutonomyEnabled = false;
	
	public Color GetColor()
	{
		// -1 means the tier was never set, and red is returned for it.
		if(_tier != -1)
		{
			return tierColor[_tier-1];
		}
		else
		{
			return Color.red;
		}	
	}
	
	public void Start()
	{
		if(AutonomyEnabled)
		{
			tier = 2;
		}
	}
	
	public int tier
	{
		get
		{
			return _tier;
		}
		set
		{
			_tier = value;
			if(tierContainer != null)
			{
				UpdateTier();
			}
			
			UpdateColor(cardFrame);
			UpdateColor(tierFrame);
			UpdateColor(powerFrame);
			
			if(detailFrameLabel != null)
			{
				// UpdateColor replaces the whole color, including alpha, so the label's alpha is
				// saved and restored around it.
				float alpha = detailFrameLabel.alpha;
				UpdateColor(detailFrameLabel);
				detailFrameLabel.alpha = alpha;
			}
			
			for(int i=0;i<detailFrame.Length;i++)
			{
				// Detail frames get half brightness; tier 2's (253,212,87) becomes about
				// (126,106,43).
				UpdateColor(detailFrame[i],0.5f);
			}
		}
	}
	
	public int maxTier
	{
		get
		{
			return _maxTier;
		}
		set
		{
			_maxTier = value;
			if(tierContainer != null)
			{
				UpdateTier();
			}
		}
	}
	
	/// <summary>
	///  This will update the color of the widget passed in based on the current tier_.
	///  (0,1] will be suggested to get a different shade of the tier_ color set.
	/// </summary>
	public void UpdateColor(UIWidget target, float alpha = 1.0f)
	{
		// Skips unset tiers, missing widgets and tiers past the end of the color array. The alpha
		// parameter scales only the RGB channels, leaving the color's own alpha.
		if(_tier < 0 || target == null || tierColor.Length < _tier)
		{
			return;
		}
		
		Color color = tierColor[_tier-1];
		color.r *= alpha;
		color.g *= alpha;
		color.b *= alpha;
		
		target.color = color;
	}
	
	public void UpdateTier()
	{
		if(_maxTier < 0 || _tier < 0) return;
		
		UIGrid tiers = tierContainer.GetComponent<UIGrid>();
		
		// Existing tiles are cleared before the row is rebuilt.
		tierContainer.DestroyAllChildren(true);
		
		int i = 0;
		for(;i<tierContainer.childCount;i++)
		{
			tierContainer.GetChild(i).gameObject.SetActive(_tier >= i);
			UpdateColor(tierContainer.GetChild(i).GetComponent<UISprite>());
		}
		// When the container starts empty, tiles 0 to tier-1 are on and the rest up to maxTier are
		// off; tier 2 with maxTier 4 gives two on and two off.
		for(;i<_tier;i++)
		{
			GameObject tile = GameObject.Instantiate(tierOn.gameObject) as GameObject;
			tile.SetActive(true);
			tile.name = String.Empty+i+"_tierTile";
			tile.transform.parent = tierContainer;
			tile.transform.localScale = Vector3.one;
			tile.transform.localPosition = Vector3.zero;
			// New tiles take this object's layer so they render with the rest of the card.
			tile.layer = gameObject.layer;
			UpdateColor(tile.GetComponent<UISprite>());
		}
		
		for(;i<_maxTier;i++)
		{
			GameObject tile = GameObject.Instantiate(tierOff.gameObject) as GameObject;
			tile.name = String.Empty+i+"_tierTile";
			tile.SetActive(true);
			tile.transform.parent = tierContainer;
			tile.transform.localScale = Vector3.one;
			tile.transform.localPosition = Vector3.zero;
			// This should always be represented by an off tile so set the layer.
			tile.layer = gameObject.layer;
			UpdateColor(tile.GetComponent<UISprite>());
		}
		
		// Asks the grid to lay the rebuilt tiles out again.
		tiers.repositionNow = true;
	}
}
