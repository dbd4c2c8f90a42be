/// <summary>
/// Names six positions: left, center and right along the bottom, then the same three along the top.
/// </summary>
public enum GameCirclePopupLocation
{
	BOTTOM_LEFT,
	BOTTOM_CENTER,
	BOTTOM_RIGHT,
	TOP_LEFT,
	TOP_CENTER,
	TOP_RIGHT
}
