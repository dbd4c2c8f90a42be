/*
 * On press, queues a UI state change: straight to mission world select once operation ev1010 has
 * mastery of at least 1, otherwise to the crawl screen.
 */
using UnityEngine;

public class StartScreenReactor : InitDependentMonoBehavior 
{
	private const bool SKIP_CRAWL = false;
	void OnPress()
	{
		MissionOperationInstance mission = GameManager.Player.MissionManager().FindOperation( "ev1010" );

		bool skipCrawl = SKIP_CRAWL || mission != null && mission.Mastery >= 1;
		if (skipCrawl)
		{
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionWorldSelectContext(null), false));
		}
		else
		{
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrawlScreenState(), false));
		}
	}
}
