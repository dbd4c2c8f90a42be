/*
 * Holds grid, label and prefab references for a crates screen; PopulateCrates returns false.
 */
using UnityEngine;

public class CratesFrame : InitDependentMonoBehavior
{
	public UIGrid cratesGrid;
	public UIGrid storeGrid;
	
	public UILabel totalCratesLabel;
		
	public Transform cratePlaceholderPrefab;
	public Transform crateCardPrefab;

	protected bool PopulateCrates()
	{
		return false;
	}
}
