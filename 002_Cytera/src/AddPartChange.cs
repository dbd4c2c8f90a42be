/*
 * Grants the player a set of one part type as a reward or change. The PartsSet comes either from
 * SetPart or from ReadChange, which takes a key directly or picks at random among part prototypes
 * passing the tier and tag filters, with a default part id as fallback. Execute, from the base,
 * writes the prototype id and quantity to JSON and then adds the set to the inventory's Parts
 * container. The display members all read from that one set.
 */
using UnityEngine;
using Cytera.Core;
using System.Collections.Generic;
using System.Linq;

public class AddPartChange : IRewardablePlayerChange
{
    /// <summary>
    /// Every member except SetPart and ReadChange reads this field, so one of those two must run
    /// first.
    /// </summary>
    private PartsSet _partSet;

    public AddPartChange() : base() { }

    public override bool DisplayableMissionReward
    {
        get { return true; }
    }

    protected override void DoExecute()
    {
        GameManager.Player.InventoryManager().Parts().Add(_partSet);
    }
	
	protected override string JsonKey() 
	{
		return "addPart";
	}
	
	protected override void DoGenerateJson() 
	{
		dataNode["partPrototypeId"] = _partSet.GetPrototypeId();
		dataNode["quantity"] = _partSet.GetQuantity();
	}

    public PartsSet GetPartsSet()
    {
        return _partSet;
    }

    /// <summary>
    /// The quantity defaults to 1. A second call throws rather than replacing the set.
    /// </summary>
    public void SetPart(PartPrototype partProto, int amount = 1)
    {
        if (_partSet != null)
        {
            throw new System.ApplicationException("[AddPartChange] Already have a partset instance");
        }
        _partSet = new PartsSet(partProto, amount);
    }

    // Get the part instance from proto chance data
    public override void ReadChange(ReadableChangePrototype changeProto, bool bombOnFailure = false)
    {
        // Any prototype that is not a ChangeAddItemPrototype throws, because the key and filters
        // live only on that type.
        ChangeAddItemPrototype addProto = changeProto as ChangeAddItemPrototype;
        if (addProto == null)
        {
            throw new System.ApplicationException("[AddPartChange] Invalid change proto supplied");
        }

        string partId = null;
        // When a key is given the filters are skipped and the key is used as the part id
        // unchecked.
        if (addProto.itemKey != null)
        {
            partId = addProto.itemKey;

        }
        else
        {
            // Randomize from filters
            List<PartPrototype> choices = new List<PartPrototype>(GameManager.DataManager.GetParts().Values);
            if (addProto.tierFilters.Count > 0)
            {
                choices = choices.FindAll(delegate(PartPrototype obj)
                {
                    return addProto.tierFilters.Contains(obj.tier);
                });
            }
            if (addProto.tagFilters.Count > 0)
            {
                choices = choices.FindAll(delegate(PartPrototype obj)
                {
                    // A part must carry every filter tag. For example, filters {a, b} against tags
                    // {a} give a count of 1, which is not 2, so the part is rejected.
                    int commonTags = System.Linq.Enumerable.Intersect(addProto.tagFilters, obj.cardTags).Count();
                    return commonTags == addProto.tagFilters.Count;
                });
            }
            if (choices.Count > 0)
            {
                // The upper bound is exclusive, so the index stays within choices.
                int randChoice = Random.Range(0, choices.Count);
                partId = choices[randChoice].id;
            }
        }

        if (partId == null)
        {
            // The default part id is read only when bombOnFailure is false; otherwise a null id
            // throws straight away.
            if (!bombOnFailure)
            {
                GameLog.LogAlways("[AddPack] Using default missing part");
                partId = GameManager.DataManager.GetProp("DefaultMissingPart", true);
            }
            if (partId == null)
            {
                throw new System.ApplicationException("[AddPartChange] No Part qualified for criteria!");
            }
        }

        // The quantity comes from the change prototype's amount, whether the id was given,
        // randomized or defaulted.
        _partSet = new PartsSet(partId, changeProto.amount);
    }

    public override int BaseRewardTier()
    {
        return _partSet.TierNum;
    }

    public override string Title()
    {
        return _partSet.GetName();
    }

    public override string Description()
    {
        return _partSet.GetName();
    }

    public override bool HasSeen()
    {
        return GameManager.Player.InventoryManager().CheckSeen(_partSet);
    }

	public override void ApplyToWidget(UIWidget widget)
	{
		UITexture tex = widget as UITexture;
		if(tex != null)
		{
            // HD screens pick size 0 and all others size 1; non-texture widgets are ignored.
            _partSet.ApplyToTexture(tex, (Cytera.Core.TextureResourceId.Size)(DeviceProfileManager.CurrentScreenCategory == DeviceScreenCategory.HD ? 0 : 1));
		}
	}

	public override string PrefabName()
	{
		return ChangePrefabUtil.GetPrefabNameForChange("part", this);
	}
}
