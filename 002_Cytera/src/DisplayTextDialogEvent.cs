/*
 * Immutable bundle of dialog settings: a key string, a portrait path, typing and lifetime floats,
 * a waiter, a click flag, an optional audio clip and two tag lists. The constructor turns the two
 * comma-separated tag strings into lists, so handlers only read ready-made lists.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

public class DisplayTextDialogEvent : BaseEvent
{
	private readonly string locKey;

	private readonly string portraitPath;

	private readonly float typeTime;

	private readonly float lifetime;

	private readonly TextDialogFrame.WaitForBubbleText waiter;

	private readonly bool requireClick;

	private readonly List<string> speechTags;

	private readonly List<string> speechConditionTags;

	private readonly AudioClip sfx;

	public string LocKey
	{
		get
		{
			return locKey;
		}
	}

	public string PortraitPath
	{
		get
		{
			return portraitPath;
		}
	}

	public float TypeTime
	{
		get
		{
			return typeTime;
		}
	}

	public float Lifetime
	{
		get
		{
			return lifetime;
		}
	}

	public bool RequireClick
	{
		get
		{
			return requireClick;
		}
	}

	public TextDialogFrame.WaitForBubbleText Waiter
	{
		get
		{
			return waiter;
		}
	}

	public List<string> SpeechTags
	{
		get
		{
			return speechTags;
		}
	}

	public List<string> SpeechConditionTags
	{
		get
		{
			return speechConditionTags;
		}
	}

	public AudioClip Sfx
	{
		get
		{
			return sfx;
		}
	}

	public DisplayTextDialogEvent(string locKey, string portraitPath, float typeTime, float lifetime, TextDialogFrame.WaitForBubbleText waiter, bool requireClick, string speechTags, string speechConditionTags, AudioClip sfx = null)
	{
		this.locKey = locKey;
		this.portraitPath = portraitPath;
		this.typeTime = typeTime;
		this.lifetime = lifetime;
		this.waiter = waiter;
		this.requireClick = requireClick;
		this.sfx = sfx;

		// Always created, so SpeechTags never returns null; a null input leaves it empty.
		this.speechTags = new List<string>();
		if (speechTags != null)
		{
			// Each piece is trimmed and blanks are dropped: " a, ,b," splits into " a", " ", "b",
			// "" and becomes ["a", "b"]; duplicate tags are kept.
			var tags = speechTags.Split(',');
			foreach (var tag in tags)
			{
				var trimmedTag = tag.Trim();
				if (string.IsNullOrEmpty(trimmedTag))
				{
					continue;
				}

				this.speechTags.Add(trimmedTag);
			}
		}
		
		// Unlike speechTags, this list is only created for non-null input, so SpeechConditionTags
		// returns null when null was passed and an empty list when the string held only commas or
		// spaces.
		if (speechConditionTags != null)
		{
			this.speechConditionTags = new List<string>();
			var tags = speechConditionTags.Split(',');
			foreach (var tag in tags)
			{
				var trimmedTag = tag.Trim();
				if (string.IsNullOrEmpty(trimmedTag))
				{
					continue;
				}
				
				this.speechConditionTags.Add(trimmedTag);
			}
		}
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<DisplayTextDialogEvent>)obj).handler(this);
	}
}
