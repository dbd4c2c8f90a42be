namespace Cytera.MobileNetwork
{
    /// <summary>
    /// State of the battle's script. It starts at NOT_STARTED, so the battle counts as inactive until
    /// BattleManager finishes loading and sets IN_PROGRESS; a win or a loss ends it.
    /// </summary>
    public enum ScriptCondition
    {
        NOT_STARTED,
        IN_PROGRESS,
        PLAYER_WINS,
        PLAYER_LOSES
    }
}
