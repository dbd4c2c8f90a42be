/*
 * Exposes the leaderboard scene through a static Instance that DoAwake sets, so Instance is null
 * before that runs and the latest awakened one wins.
 */
using UnityEngine;
using Cytera.Core;
using Cytera.Mix.SDK;
using Cytera.Valrevex.Common;

public class LeaderboardSceneManager : ISceneManager
{

    public ActivatableIDMonoBehavior mainFramePrefab;

    private ActivatableIDMonoBehavior _mainFrame;

    static LeaderboardSceneManager _instance;
    static public LeaderboardSceneManager Instance 
    {
        get 
        {
            return _instance;      
        }
    }

    protected override void DoAwake ()
    {
        _instance = this;
    }

    public ActivatableIDMonoBehavior LeaderboardMainFrame
    {
        get 
        {
            // Created from the prefab as a child of this object on first access, then reused.
            if(_mainFrame == null)
            {
                GameObject mainFrameObject = NGUITools.AddChild(this.gameObject, mainFramePrefab.gameObject);
                _mainFrame = mainFrameObject.GetComponent<ActivatableIDMonoBehavior>();
            }
            return _mainFrame;
        }
    }
}
