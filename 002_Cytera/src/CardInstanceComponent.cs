/*
 * Attaches a card instance to its GameObject. Init must run before Start or an exception is
 * thrown, and on destroy a WidgetRemovedEvent with the prototype id is queued if the game event
 * manager exists.
 */
using System;
using Cytera.Core;
using Cytera.ExportedCode;
using UnityEngine;

public class CardInstanceComponent : MonoBehaviour
{
	public BaseCardInstance cardInstance;

	private bool initialized;

	public void Init(BaseCardInstance cardInstance)
	{
		initialized = true;
		this.cardInstance = cardInstance;
	}

	private void Start()
	{
		if (!initialized)
		{
			throw new ApplicationException("started prior to being initialized!");
		}
	}

	private void OnDestroy()
	{
		if (GameManager.EventManager != null)
		{
			GameManager.EventManager.QueueEvent(new WidgetRemovedEvent(cardInstance.GetPrototype().id));
		}
	}
}
