/*
 * Admin transaction that grants parts by queuing one AddPartChange per prototype in the list, each
 * with quantity one, and marks itself to run immediately.
 */
using System.Collections.Generic;
using JsonFx.Json;

public class AdminAddPartsTransaction : IPlayerTransaction
{
    public AdminAddPartsTransaction(List<PartPrototype> partList) : base(false)
    {
        _immediate = true;
        foreach (PartPrototype part in partList)
        {
            AddPartChange addPartChange = new AddPartChange();
            // A prototype listed twice produces two separate changes of one part each, not one
            // change of two.
            addPartChange.SetPart(part, 1);
            this.AddChange(addPartChange);
        }
    }
    protected override string JsonKey()
    {
        return "adminGetRich";
    }

    protected override void DoGenerateJson()
    {
    }
}
