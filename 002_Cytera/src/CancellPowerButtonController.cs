/*
 * Queues a CancellPowerEvent on the battle event manager when clicked.
 */
using UnityEngine;

public class CancellPowerButtonController : MonoBehaviour 
{
	private void OnClick()
	{
		BattleHelper.BattleEventManager.QueueEvent(new CancellPowerEvent());
	}
}
