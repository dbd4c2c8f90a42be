/*
 * Puts the given world's title into the shared title bar.
 */
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDShared;
using IxnefenLocalization.Components;
using UnityEngine;

public class MissionWorldLabel : MonoBehaviour
{
	public void SetLabel(MissionLocationInstance instance, bool fade)
	{
		TitleBar.Set(instance.Title);
	}
}
