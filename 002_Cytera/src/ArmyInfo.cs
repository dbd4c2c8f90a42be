/*
 * Stores an army's type and throws in Start if Init was not called first to set it.
 */
using System;
using UnityEngine;

public class ArmyInfo : MonoBehaviour {

	public ArmyType armyType;
	
	private bool initialized = false;

	public void Init(ArmyType armyType)
	{
		initialized = true;
		this.armyType = armyType;
	}
	

	void Start () 
	{
		if (!initialized) 
		{
			throw new ApplicationException("not initialized"); 
		}
	}
	
	void Update () {
		
	}
}
