/*
 * Tracks completed quest ids in a set, so marking a quest twice keeps a single entry. LoadData
 * adds the ids from the saved completed array, skipping null entries, and does not clear the set
 * first. AsData writes the set back out as a list.
 */
using System.Collections.Generic;
using System.Linq;
using Cytera.Core;
using SimpleJSON;

public class QuestManager : IPlayerData
{
	HashSet<string> _completedQuests = new HashSet<string>();

	public QuestManager()
	{
	}

	public void MarkQuestComplete(string id)
	{
		_completedQuests.Add( id );
	}

	public bool IsQuestComplete(string id)
	{
		return _completedQuests.Contains( id );
	}

	public void ClearQuests()
	{
		_completedQuests = new HashSet<string>();
	}

	public void LoadData(JSONNode data)
	{
		JSONArray quests = data["completed"].AsArray;
		for (int i = 0; i < quests.Count; ++i)
		{
			JSONNode node = quests[i];
			string qstString = (string)node;
			if (qstString != null)
				_completedQuests.Add( qstString );
		}
	}

	public object AsData()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary["completed"] = _completedQuests.ToList<string>();
		return dictionary;
	}
}
