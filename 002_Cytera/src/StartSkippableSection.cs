/*
 * Instruction that marks the start of a skippable stretch of the activity script. Execute
 * completes immediately, finds the next EndSkippableSection in the script's instruction list,
 * creates a skip button panel and hands it to that end marker. Pressing the button calls DoSkip.
 * If no end marker follows, no panel is created.
 */
using System.Collections.Generic;
using Cytera.Core;
using Cytera.ExportedCode;
using UnityEngine;

public class StartSkippableSection : AbstractInstruction
{
	GameObject _SkipButtonPanelTemplate;

	EndSkippableSection end;

	public StartSkippableSection()
	{
		// The panel prefab is loaded when the instruction is built and instantiated only in
		// Execute.
		_SkipButtonPanelTemplate = Resources.Load("UI/SkipButtonPanel") as GameObject;
	}

	public override void Execute()
	{
		state = ActivityScriptSequencer.SequenceState.COMPLETED;

		List<AbstractInstruction> events = BattleManager.Instance.ActivityScript().activityEvents;
		// Scans from this instruction onward; any other StartSkippableSection before the next end
		// is marked completed so it never runs.
		for (int i = events.IndexOf(this) + 1, count = events.Count; i < count; i++)
		{
			AbstractInstruction inst = events[i];
			if (inst != this && inst is StartSkippableSection)
			{
				inst.state = ActivityScriptSequencer.SequenceState.COMPLETED;
				GameLog.LogError("Two StartSkippableSections found in row.  Disabling second.");
			}
			if (inst is EndSkippableSection)
			{
				end = inst as EndSkippableSection;
				break;
			}
		}

		if (end == null)
		{
			GameLog.LogError("StartSkippableSection found without matching EndSkippableSection.");
			return;
		}

		SkipButtonPanel skipPanel = ((GameObject)Object.Instantiate(_SkipButtonPanelTemplate)).GetComponent<SkipButtonPanel>();
		end.skipPanel = skipPanel.gameObject;
		InitializeSkipPanel(skipPanel);
	}

	public void InitializeSkipPanel(SkipButtonPanel skipPanel)
	{
		if (skipPanel == null)
		{
			return;
		}
		// The panel is parented under the portrait camera node and fades in from alpha 0 to 1.
		skipPanel.transform.SetParentWithoutTransforming(BattleManager.Instance.PortraitManager.cameraNode.transform);
		skipPanel._Panel.enabled = true;
		skipPanel._TweenAlpha.@from = 0f;
		skipPanel._TweenAlpha.to = 1f;
		skipPanel._TweenAlpha.enabled = true;
		skipPanel._TweenAlpha.ResetToBeginning();
		skipPanel._ButtonWidgetSource.SetHandler(DoSkip);
	}

	public void DoSkip()
	{
		// Skip is called on every instruction before the end marker, starting at index 0 rather
		// than at this instruction. With the end at index 7, indices 0 through 6 are skipped and
		// the end marker itself is not.
		List<AbstractInstruction> events = BattleManager.Instance.ActivityScript().activityEvents;
		int count = events.IndexOf(end);
		for (int i = 0; i < count; i++)
		{
			events[i].Skip();
		}
	}
}
