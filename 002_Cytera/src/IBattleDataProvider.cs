using UnityEngine;

/// <summary>
/// Object passed to a BattleScene prior to the scene object being created. Contains all the data needed to create a battle on the field
/// </summary>
public abstract class IBattleDataProvider
{
	protected GameObject _parent;
	protected ArmyType _armyType;
	protected LevelDataContainer _levelData;

	/// <summary>
	/// Must be called before ProcessSpawns in subclasses that build squads, because the parent and
	/// army type are passed to every squad they create.
	/// </summary>
	public void SetParent(GameObject parent, ArmyType armyType)
	{
		_parent = parent;
		_armyType = armyType;
	}
	
	public virtual void ProcessSpawns(LevelDataContainer levelData)
	{
		_levelData = levelData;
	}
	
	public virtual GameObject AdvanceSquad(string squadTag)
	{
		// Throws if the level has no spawn point with this tag, and removes the one it returns.
		return _levelData.GetNextSquad(squadTag);
	}
}
