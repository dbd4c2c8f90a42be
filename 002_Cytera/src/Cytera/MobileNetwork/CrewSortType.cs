namespace Cytera.MobileNetwork
{
    /// <summary>
    /// Order of the crew reserves; CrewSceneManager.AdvanceSort cycles through them in this order.
    /// </summary>
    public enum CrewSortType
    {
        SORT_HP,
        SORT_TIER,
        SORT_ATTACK
    }
}
