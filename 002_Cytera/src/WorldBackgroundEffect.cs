using UnityEngine;

public class WorldBackgroundEffect : MonoBehaviour
{
	public const float WORLD_SCALE = 1.00f;
	public const float SCREEN_SCALE = 1.27f;

	public static Color DIM_COLOR = new Color(0.3f, 0.3f, 0.3f, 1.0f);

	enum BackgroundScale { BS_World, BS_Screen, BS_Invalid }

	private UITexture _worldImageTexture;

	private BackgroundScale _ActualScale;
	private BackgroundScale _TargetScale;

	/// <summary>
	/// Applies the scale and tint straight away when the texture is known. Otherwise it marks the
	/// state invalid, and Update applies the target once the texture is available.
	/// </summary>
	public void SetWorldScale()
	{
		_ActualScale = _TargetScale = BackgroundScale.BS_World;

		if (_worldImageTexture != null)
		{
			_worldImageTexture.transform.localScale = Vector3.one * WORLD_SCALE;

			setTintColor(Color.white);
		}
		else
		{
			// null out to force below code to do something the next time it's asked to update.
			_ActualScale = BackgroundScale.BS_Invalid;
		}
	}

	public void SetScreenScale()
	{
		_ActualScale = _TargetScale = BackgroundScale.BS_Screen;

		if (_worldImageTexture != null)
		{
			_worldImageTexture.transform.localScale = Vector3.one * SCREEN_SCALE;

			setTintColor(DIM_COLOR);
		}
		else
		{
			// null out to force below code to do something the next time it's asked to update.
			_ActualScale = BackgroundScale.BS_Invalid;
		}
	}

	/// <summary>
	/// Needs a MissionLocationOuterFrame on the same object, and picks up its world image only
	/// once, in Start.
	/// </summary>
	private void Start()
	{
		_worldImageTexture = GetComponent<MissionLocationOuterFrame>().worldImage;
	}

	public void Update()
	{
		if (_worldImageTexture == null)
		{
			return;
		}

		// Works only when the target has changed, or when an earlier call was made before the
		// texture existed. Screen scale means 1.27 size with the 0.3 grey tint.
		if (_ActualScale != _TargetScale)
		{
			_ActualScale = _TargetScale;

			_worldImageTexture.transform.localScale = Vector3.one * ((_ActualScale == BackgroundScale.BS_World) ? WORLD_SCALE : SCREEN_SCALE);

			setTintColor((_ActualScale == BackgroundScale.BS_World) ? Color.white : DIM_COLOR);
		}
	}

	public void setTintColor(Color color)
	{
		_worldImageTexture.color = color;
	}
}
