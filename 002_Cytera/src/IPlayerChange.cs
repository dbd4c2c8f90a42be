using UnityEngine;
using System.Collections.Generic;

// Generate a list of player changes
// Supply them to be applied for reward actions (ex. level reward or commission purchase) 
// Store them off for later serialization and execution
public abstract class IPlayerChange
{
	public string BonusFlag { get; set; }

	protected IPlayerChange() {}
	
	protected Dictionary<string, object> dataNode;
    protected RewardPrototype _rewardProto;
	
	protected abstract void DoExecute();
	protected abstract string JsonKey();
	protected abstract void DoGenerateJson();

	protected Dictionary<string, object> json = new Dictionary<string, object>();

    public void Execute()
    {
        // JSON is built before DoExecute, so DoGenerateJson sees the state from before execution.
        GenerateJson();
        DoExecute();
    }

	protected void GenerateJson()
	{
		// New dictionaries each call, so a repeat Execute replaces earlier JSON. Before the first
		// Execute, GetJson returns an empty dictionary.
		json = new Dictionary<string, object>();
		dataNode = new Dictionary<string, object>();
		
		json["change"] = JsonKey();
		json["data"] = dataNode;
		
		DoGenerateJson();
	}

    public Dictionary<string, object> GetJson()
	{
		return json;
	}

    // Provides the source of this change
    public RewardPrototype OriginReward
    {
        get { return _rewardProto; }
        set { _rewardProto = value; }
    }
}
