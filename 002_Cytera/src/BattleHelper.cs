/*
 * Gives lazy access to the battle EventManager: the first read registers it with GameManager under
 * "EM_BATTLE", and later reads reuse the cached instance.
 */
using Cytera.Core;
using UnityEngine;
public static class BattleHelper
{
    public const string BattleEventManagerKey = "EM_BATTLE";
    private static EventManager _battleEventManager;
    public static EventManager BattleEventManager
    {
        get
        {
            if (_battleEventManager == null)
            {
                _battleEventManager = GameManager.Instance.RegisterEventManager(BattleEventManagerKey);
            }
            
            return _battleEventManager;
        }
    }
}
