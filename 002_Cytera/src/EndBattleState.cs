/*
 * A battle state with no behaviour of its own; it keeps every base default.
 */
using Cytera.Core;
using UnityEngine;

public class EndBattleState : AbstractBattleState 
{
    public EndBattleState()
    {
    }
}
