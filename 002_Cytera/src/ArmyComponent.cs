/*
 * Holds an army's current squad object; setting a new one destroys the previous squad GameObject.
 */
using UnityEngine;

public class ArmyComponent : MonoBehaviour 
{
	private GameObject _currentSquad;

	public void SetCurrentSquad(GameObject squad)
	{
		if (_currentSquad != null)
		{
			Destroy(_currentSquad);
		}
		_currentSquad = squad;
	}

	public GameObject GetCurrentSquad()
	{
		return _currentSquad;
	}
}
