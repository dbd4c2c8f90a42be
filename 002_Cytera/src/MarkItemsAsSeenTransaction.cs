/*
 * Marks a list of item ids as seen. The ids are copied into a new list before being wrapped in one
 * change, so later edits to the caller's list do not reach it.
 */
using System.Collections.Generic;
using System.Linq;

public class MarkItemsAsSeenTransaction : IPlayerTransaction
{
    public MarkItemsAsSeenTransaction(List<string> items) : base(false)
    {
        List<string> allItems = items.ToList();
        MarkItemsSeenChange change = new MarkItemsSeenChange(allItems);
        AddChange(change);
    }

    protected override string JsonKey()
    {
        return "markItemsSeen";
    }

    protected override void DoGenerateJson()
    {
    }

}
