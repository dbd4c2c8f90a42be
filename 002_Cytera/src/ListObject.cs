/*
 * Pairs a string item id with an arbitrary payload object that stays null until it is assigned.
 */
using UnityEngine;

public class ListObject {
	
	public string ItemId;
	public object ContainedObject=null;
}
