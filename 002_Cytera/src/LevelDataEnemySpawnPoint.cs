/*
 * Pairs a spawn tag, fixed at construction, with the squad object placed there, which is null
 * until assigned.
 */
using UnityEngine;

public class LevelDataEnemySpawnPoint 
{
	private readonly string _tagName;
	public string TagName { get { return _tagName; } }	
	
	public GameObject Squad 
	{ 
		get;
		set;
	}
	
	public LevelDataEnemySpawnPoint(string tagName)
	{
		_tagName = tagName;
	}
}
