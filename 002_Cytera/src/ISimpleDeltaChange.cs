/*
 * Base for changes that carry one integer amount. ReadChange passes the prototype's amount through
 * SetDelta, which rejects values below 1 while AddOnly is true, as it is by default.
 */
using UnityEngine;

public abstract class ISimpleDeltaChange : IRewardablePlayerChange
{
	protected int _delta;

    protected ISimpleDeltaChange() {}

    protected virtual bool AddOnly
    {
        get { return true; }
    }

    public int GetDelta()
    {
        return _delta;
    }

    public void SetDelta(int delta)
    {
        // Zero is rejected as well as negatives. For example, an amount of 0 read by ReadChange
        // throws when AddOnly is true.
        if (AddOnly && delta < 1)
        {
            string typeName = base.GetType().ToString();
            throw new System.ApplicationException( "[SimpleDelta:" + typeName + "] Supplied negative value [" + delta.ToString() + "] in AddOnly change");
        }

        _delta = delta;
    }

    public override void ReadChange(ReadableChangePrototype changeProto, bool bombOnFailure = false)
    {
        // bombOnFailure is not used here; validation comes only from SetDelta.
        SetDelta(changeProto.amount);
    }
}
