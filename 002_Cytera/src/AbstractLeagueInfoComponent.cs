/*
 * Shared base for league info panels: large league label, league icon and trophy range label.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public abstract class AbstractLeagueInfoComponent : SingleButtonConstructedComponent
{
	public UILabel leagueLabelBig;
	public UITexture leagueIcon;
	public UILabel leagueTrophyRangeLabel;
}
