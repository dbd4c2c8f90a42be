/*
 * Finds a `ButtonWidgetSource` under this GameObject and forwards text, lock state, click handler,
 * audio map and quest id to it. `Start` applies the serialized localisation keys, quest id and
 * clip map. The setters never search for the source themselves. They rely on `CheckSource` having
 * run in `AfterAwake` or `Start`, and do nothing while `_source` is null.
 */
using UnityEngine;
using Cytera.Mobile.MiniGameFramework;

public class ButtonWidgetAdapter : BaseConstructorComponent
{
	public string _UnlockLocKey;
	public string _LockLocKey;
	public string _QuestId;
	public AudioClipMap _AudioClipMap;
	
	/// <summary>
	/// Protected so that subclasses can test its concrete type and call their own methods on it.
	/// </summary>
	protected ButtonWidgetSource _source;
	
	protected override void AddBorder(GameObject Container, Transform originPrefab)
	{
		base.AddBorder(Container,originPrefab);
	}

	protected override void AfterAwake()
	{		
		if (!CheckSource())
		{
			Cytera.Core.GameLog.LogAlways(string.Format("[ButtonWidgetAdapter] Adapter on GameObject {0} could not find ButtonWidgetSource", gameObject.name));
		}
	}
	
	void Start()
	{
		if (CheckSource())
		{
			SetTextByKey(ButtonType.Lock, _LockLocKey);
			SetTextByKey(ButtonType.Unlock, _UnlockLocKey);

            SetQuestId(_QuestId);
            SetAudioClipMap(_AudioClipMap);
		}
	}
		
	public void SetTextByKey(ButtonType type, string locKey)
	{
		// A null or empty key leaves the current label text untouched.
		if (!string.IsNullOrEmpty(locKey))
		{
			string text = GameManager.TextManager.GetText(locKey);
			SetText(type, text);
		}
	}
	
	public void SetText(ButtonType type, string text)
	{
		if (this._source != null)
		{
			this._source.SetText(type, text);
		}
	}

    public void SetHandler(GenericClickHandler callback)
    {
        if (this._source != null)
        {
            this._source.SetHandler(callback);
        }
    }
	
	public void SetLock(bool locked)
	{
		if (this._source != null)
		{
			this._source.SetLock(locked);
		}
	}

    public void SetAudioClipMap(AudioClipMap clipMap)
    {
        // A null clip map is ignored, so the controller keeps the map it already has.
        if (_source != null && clipMap != null)
        {
            _source.SetAudioClipMap(clipMap);
        }
    }

    public void SetQuestId(string questId)
    {
        // A null id is skipped, but an empty string is still passed on.
        if (this._source != null && questId != null)
        {
            _source.SetQuestId(questId);
        }
    }
	
	protected bool CheckSource()
	{
		if (_source == null)
		{
			// Searches this GameObject and its active children. The first match is cached.
			_source = this.gameObject.GetComponentInChildren<ButtonWidgetSource>();
		}
		
		return _source != null;
	}
}
