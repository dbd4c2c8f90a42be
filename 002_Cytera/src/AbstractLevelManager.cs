/*
 * Tracks a player's XP against a list of level prototypes, each covering an inclusive startXP to
 * maxXP range. Subclasses call InitializeLevels first. After that, ModifyXP adds XP, fires
 * OnXPModified, and moves the current level up when the new total falls in a higher range, firing
 * OnLevelUp.
 */
using System;
using System.Collections.Generic;

public abstract class AbstractLevelManager<T> where T : BaseLevelPrototype
{
	public int				Level											{ get { return _currentLevel.level; } }
	public int				XP												{ get { return _xp; } }
	public int				StartXP											{ get { return _currentLevel.startXP; } }
	public int				MaxXP											{ get { return _currentLevel.maxXP; } }

	public int				XPToNextLevel									{ get { return _currentLevel.maxXP - _xp; } }
	/// <summary>
	/// Fraction of the way through the current level, e.g. startXP 100, maxXP 200 and XP 150 give
	/// 0.5.
	/// </summary>
	public float			XPProgress										{ get { return ((float)_xp - _currentLevel.startXP) / (_currentLevel.maxXP-_currentLevel.startXP); } }
	public int				LastReward										{ get { return _lastReward; } }

	public void SetLastReward(int level)
	{
		// A reward can't be recorded for a level above the one currently reached.
		if (level > Level)
		{
			throw new ApplicationException ("[LevelManager] Invalid reward level set");
		}

		_lastReward = level;
	}

	protected virtual void OnXPModified()
	{
		// nothing in base implementation
	}

	protected virtual void OnLevelUp()
	{
		// nothing in base implementation
	}

	protected void InitializeLevels(List<T> levels, int forceLevel = -1)
	{
		_levels = levels;
		_maxLevel = levels.Count;

		if (forceLevel > 0)
		{
			_currentLevel = _levels.Find(obj => obj.level == forceLevel );
			if (_currentLevel != null)
			{
				_xp = _currentLevel.startXP;
			}
		}

		// A level set by an earlier call is kept when forceLevel is not positive, because this
		// lookup only runs while the current level is null.
		if ( _currentLevel == null)
		{
			_currentLevel = FindLevel(_xp);
		}
	}

	public T FindLevel(int xp)
	{
		// Ranges are inclusive at both ends, so an XP value on a shared boundary resolves to
		// whichever prototype comes first in the list. XP outside every range falls back to the
		// entry whose level equals the list count.
		T proto = _levels.Find(obj => obj.startXP <= xp && obj.maxXP >= xp );
		
		if (proto == null)
		{
			proto = _levels.Find(obj => obj.level == _maxLevel);
		}
		
		return proto;
	}

	public T FindPrototypeFromLevel(int level)
	{
		T proto = _levels.Find(obj => obj.level == level);
		
		if(proto == null)
		{
			proto = _levels.Find(obj => obj.level == _maxLevel);
		}
		
		return proto;
	}

	public void ModifyXP(int delta)
	{
		_xp += delta;
		OnXPModified();

		T level = FindLevel(_xp);

		// Level only ever moves up here; a negative delta lowers XP but keeps the current level.
		if (level.level > _currentLevel.level)
		{
			_currentLevel = level;
			OnLevelUp();
		}		
	}

	protected int _xp;
	protected int _maxLevel;

	protected int _lastReward;

	protected T _currentLevel;
	protected List<T> _levels;
}
