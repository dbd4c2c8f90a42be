/*
 * Base for the evolve screens. Activate destroys any widgets left from an earlier activation,
 * stores the card to evolve, and looks up its evolution result through the data manager. If that
 * result can't be found, it shows a bubble error and queues a return to mission world select.
 * Subclasses call Activate first, then check _evolveTarget before they draw anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseEvolveFrame : InitDependentMonoBehavior {

	protected PlayerCardInstance _evolveSubject;
	protected PlayerCardInstance _evolveTarget;
	/// <summary>
	/// Subclasses add the widgets they instantiate to this list, so that ClearScreens can destroy
	/// them at the start of the next Activate.
	/// </summary>
	protected List<GameObject> activePrefabs = new List<GameObject>();

	// Activate card being "evolved"
	public virtual void Activate(PlayerCardInstance cardToEvolve)
	{
		ClearScreens();

		_evolveSubject = cardToEvolve;

		CardPrototype evolveTarget = null;
		if (_evolveSubject.HasValidRecipe() && _evolveSubject.EvolutionResult != null)
		{
			evolveTarget = GameManager.DataManager.GetCard(_evolveSubject.EvolutionResult);
		}
		
		if (evolveTarget == null)
		{
			InvalidEvolve();
			return;
		}
		
		// Create evolved card
		_evolveTarget = new PlayerCardInstance(evolveTarget, 0);
	}

	protected void ClearScreens()
	{
		foreach (GameObject prefab in activePrefabs)
		{
			NGUITools.Destroy(prefab);
		}
		
		activePrefabs.Clear();
	}

	protected void InvalidEvolve()
	{
		// Display an error & back out of the screen
		TextFXManager.BubbleText("CANNOT_EVOLVE","Card_c3po_Tier1", 2f, 3f);
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionWorldSelectContext(null), false));
	}

}
