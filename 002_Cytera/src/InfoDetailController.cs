/*
 * Holds inspector references for an info detail panel: background, title, modal backdrop, image
 * and description.
 */
using UnityEngine;

public class InfoDetailController : MonoBehaviour
{

	public BackgroundWidgetAdapter BackgroundWidget;
	public TitleWidgetAdapter TitleWidget;

	public UISprite modalBackground;


	public UISprite _ImageSprite;
	public UILabel _DescriptionLabel;


}
