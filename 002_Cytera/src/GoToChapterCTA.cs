/*
 * Reads a chapter id from its first parameter. When executed, it queues a UI state change to that
 * chapter's select context within the chapter's parent location.
 */
using Cytera.MobileNetwork;
using Cytera.LaunchPadFramework;
using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;

public class GoToChapterCTA : AbstractCallToAction
{
	private string _chapterId;

	public GoToChapterCTA()
	{
	}

	public override void ReadParams(List<string> parameters)
	{
		Assert.Test(parameters != null);
		Assert.Test(parameters.Count >= 1);
		_chapterId = parameters[0];
	}
	
	public override void DoExecute()
	{
		// An id with no matching chapter makes this call do nothing.
		MissionChapterInstance chapter = GameManager.Player.MissionManager().FindChapter(_chapterId);
		if (chapter != null)
		{
			MissionChapterSelectContext context = new MissionChapterSelectContext(chapter.ParentLocation, chapter);
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(context, false));
		}
	}
}
