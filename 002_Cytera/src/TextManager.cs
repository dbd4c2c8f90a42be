/*
 * Loads a localization text asset, parses it into a key-to-text table, and answers lookups with
 * ${NAME} token expansion. The expected order is that LoadFile or SetTextAsset stores an asset,
 * ProcessBasic parses it into _textTable, and GetText then reads from that table. LoadFile falls
 * back to the en_US folder when the requested folder fails, and queues an unrecoverable error
 * event only when en_US fails too. Token values live in a separate dictionary that SetTokenValue
 * fills, and the constructor registers CR as a newline.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using Cytera.Core;
using UnityEngine;

#endregion

public class TextManager
{
	/// <summary>
	/// Filled only by ProcessBasic, mapping each key line of the asset to the line that follows it.
	/// </summary>
	private readonly Dictionary<string, string> _textTable = new Dictionary<string, string>();
	/// <summary>
	/// Maps a token name, without the ${ and } markers, to its replacement text for ExpandTokens.
	/// </summary>
	private readonly Dictionary<string, string> _expandDictionary = new Dictionary<string, string>();
	private const string TOKEN_START = "${";
	private const string TOKEN_END = "}";
	private TextAsset _loadedAsset;
	private readonly string replacePostfix;

	public TextManager()
	{
		SetTokenValue("CR", "\n");
		replacePostfix = null;
	}

	public string GetText(string key, bool expandToken = true)
	{
		return GetTextByKey(key, expandToken);
	}

	public string GetText(string key, string tokenKey, string tokenValue)
	{
		return GetTextByKeyWithReplacedToken(key, tokenKey, tokenValue);
	}

	public void SetTokenValue(string textKey, string textValue)
	{
		SetKeyValuePair(textKey, textValue);
	}

	/// <summary>
	/// Parses the asset as alternating lines, key then value; with clear set to false, new pairs
	/// are merged over the existing table. Returns false, after queuing an unrecoverable error,
	/// when no asset has been set.
	/// </summary>
	public bool ProcessBasic(bool clear = true)
	{
		if (_loadedAsset == null)
		{
			GameManager.EventManager.QueueEvent(
				new UnrecoverableErrorEvent(GameManager.TextManager.GetText("SYSTEM_ERROR_BODY"),
					"[TextManager] ProcessBasic: No loaded asset to process"));
			return false;
		}
		if (clear)
		{
			_textTable.Clear();
		}
		var stringReader = new StringReader(_loadedAsset.text);
		var stringReader2 = stringReader;
		string text;
		string text2;
		Dictionary<string, string> dictionary = replacePostfix != null ? new Dictionary<string, string>() : null;
		// Reading stops as soon as either line of a pair is missing, so a final key with no value
		// line is dropped.
		while ((text = stringReader2.ReadLine()) != null && (text2 = stringReader2.ReadLine()) != null)
		{
			if (replacePostfix != null && text.EndsWith(replacePostfix, StringComparison.Ordinal)
			    && text.Length > replacePostfix.Length)
			{
				var key = text.Substring(0, text.Length - replacePostfix.Length);
				if (dictionary.ContainsKey(key))
				{
					GameLog.LogError("TextManager has duplicate key in dictionary: '" + text
					                 + "' using latest value.");
					dictionary.Remove(key);
				}
				dictionary.Add(key, text2);
			}
			else
			{
				// A repeated key with the same value is skipped quietly; a different value is
				// logged and the later value wins.
				if (_textTable.ContainsKey(text))
				{
					if (string.CompareOrdinal(_textTable[text], text2) == 0)
					{
						continue;
					}
					GameLog.LogError("TextManager has duplicate key in dictionary: '" + text
					                 + "' using latest value.");
					_textTable.Remove(text);
				}
				_textTable.Add(text, text2);
			}
		}
		if (dictionary != null)
		{
			foreach (var current in dictionary.Keys)
			{
				_textTable.Remove(current);
				_textTable.Add(current, dictionary[current]);
			}
		}
		stringReader2.Close();
		stringReader2.Dispose();
		return true;
	}

	/// <summary>
	/// Returns true even when the stored value is empty, although GetTextByKey treats an empty
	/// value as missing.
	/// </summary>
	public bool HasKey(string key)
	{
		return _textTable.ContainsKey(key);
	}

	/// <summary>
	/// When the key is null, absent or maps to an empty string, this logs the key as missing and
	/// returns the key itself, and that fallback is also token-expanded.
	/// </summary>
	public string GetTextByKey(string key, bool expandToken = true)
	{
		string result = null;
		if (key != null && _textTable != null && _textTable.ContainsKey(key))
		{
			string text = _textTable[key];
			if (text.Length > 0)
			{
				result = text;
			}
		}
		if (result == null)
		{
			GameLog.Log("[TextManager] Missing loc for " + key);
			result = key;
		}
		if (expandToken)
		{
			result = ExpandTokens(result);
		}
		return result;
	}

	/// <summary>
	/// Skips general token expansion and replaces only ${tokenKey}; for example, text "Hi
	/// ${NAME}${CR}" with NAME and "Bo" gives "Hi Bo${CR}", with CR left unexpanded.
	/// </summary>
	public string GetTextByKeyWithReplacedToken(string key, string tokenKey, string tokenValue)
	{
		var textByKey = GetTextByKey(key, false);

		var stringBuilder = TOKEN_START + tokenKey + TOKEN_END;

		textByKey = textByKey.Replace(stringBuilder, tokenValue);

		return textByKey;
	}

	/// <summary>
	/// Loading is asynchronous: ready runs from the resource service's success callback after
	/// _loadedAsset is stored, so ProcessBasic belongs after ready.
	/// </summary>
	public void LoadFile(string folder, string filename, ResourceReady<TextAsset> ready,
		IResourceService serviceOverride = null)
	{
		if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(filename))
		{
			GameLog.LogError("[TextManager] LoadFile called with missing folder or filename.");
            GameManager.EventManager.QueueEvent(
                new UnrecoverableErrorEvent("System error - TextManager.LoadFile",
                    "[TextManager] LoadFile called with missing folder or filename. " + folder + "," + filename));
			return;
		}
		GameLog.Log("[TextManager] Using local folder : " + folder, "SYSTEM");
		var fullpath = folder + "/" + filename;
		GameLog.Log(string.Format("[TextManager] Using text file path : {0}", fullpath), "SYSTEM");
		var resourceService = serviceOverride ?? ServiceLocator.GetService<IResourceService>();
		GameLog.Log("Loading localization file: " + fullpath, "RESOURCES");
		resourceService.LoadResource<TextAsset>(new ResourceId(fullpath, "Localization"),
			delegate(ResourceId id, TextAsset resource)
			{
				_loadedAsset = resource;
				ready(id, resource);
			},
			delegate(ResourceId id, string errorMSG, bool timedOut, Exception ex)
			{
				GameLog.LogError(string.Format("[TextManager] Failed to locate file: {0}  {1}", fullpath, errorMSG));
				// Retries once from the en_US folder with the same filename, and a failure in
				// en_US itself ends in an error event, so the recursion stops there.
				if (string.CompareOrdinal(folder, "en_US") != 0)
				{
					LoadFile("en_US", filename, ready, serviceOverride);
				}
				else
				{
					GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent("System error - TextManager.LoadFile",
						"[TextManager] Loc not found. " + folder + "," + filename));
				}
			});
	}

	public void SetTextAsset(TextAsset asset)
	{
		_loadedAsset = asset;
	}

	private void SetKeyValuePair(string textKey, string textValue)
	{
		// Overwrites any earlier value registered under the same name.
		_expandDictionary[textKey] = textValue;
	}

	/// <summary>
	/// Walks each ${ from left to right, takes the text up to the first } after it, strips the
	/// markers to get the name, and replaces every occurrence of that token with its value. For
	/// example, "A${CR}B" finds ${ at 1 and } at 5, giving token ${CR}, name CR and result "A\nB".
	/// Unknown names stay as they are.
	/// </summary>
	private string ExpandTokens(string textToExpand)
	{
		for (var num = textToExpand.IndexOf(TOKEN_START, StringComparison.Ordinal); num != -1;
			num = textToExpand.IndexOf(TOKEN_START, num + 1, StringComparison.Ordinal))
		{
			var num2 = textToExpand.IndexOf(TOKEN_END, num, StringComparison.Ordinal);
			// True only when no } follows, since IndexOf then returns -1, so an unclosed ${ is
			// left in place.
			if (num2 <= num)
			{
				continue;
			}
			var text = textToExpand.Substring(num, num2 - num + 1);
			var text2 = text.Replace(TOKEN_START, string.Empty);
			text2 = text2.Replace(TOKEN_END, string.Empty);
			if (_expandDictionary.TryGetValue(text2, out string value))
			{
				textToExpand = textToExpand.Replace(text, value);
			}
		}
		return textToExpand;
	}
}
