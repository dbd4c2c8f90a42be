/*
 * Downloads resource bundles in the background, one at a time. StartBackgroundPreloading fills a
 * queue in a fixed order, and FixedUpdate waits out a delay before handing the head entry to the
 * coroutine service. The entry reports back through PreloadDone or PreloadFailed, which set the
 * next delay and return the state to Waiting. An iteration counter, bumped by Reset, makes reports
 * from entries queued before the reset do nothing. Static helpers separately preload mission
 * images and a blueprint, and switch the active blueprint.
 */
using Achievement;
using Services;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cytera.Core;

public class PreloadManager : InitDependentMonoBehavior
{
    public delegate void PreloadComplete();

    /// <summary>
    /// Queue of bundles still to fetch. The head is removed when processing starts, and retried
    /// entries are reinserted near the front.
    /// </summary>
    private LinkedList<PreloadEntry> loadingList = new LinkedList<PreloadEntry>();

    /// <summary>
    /// Incremented by Reset; each PreloadEntry stores the value current when it was queued and
    /// reports it back.
    /// </summary>
    private int iteration;
    private State state;
    private IResourceService rsrcService;
    private bool paused;
    private float nextTime;

    public PreloadManager()
    {

    }

    protected override void DoStart()
    {
        // Add a larger expiration delay for Resource Cache
        const int fourteenDaysInSeconds = (60 * 60 * 24 * 14);
        // Unity's cached asset bundles expire after this many seconds unused: 60*60*24*14 =
        // 1,209,600.
        Caching.expirationDelay = fourteenDaysInSeconds;

        // Background preloading starts only if the resource service is available at start.
        IResourceService resourceService = ServiceLocator.GetService<IResourceService>(true);
        if (resourceService != null)
            StartBackgroundPreloading(resourceService);
    }

    /// <summary>
    /// Runs as a coroutine. Only the devastator location image is awaited before continuing; the
    /// other images are requested without waiting, and the callback fires once the loop and the
    /// mastery check are done.
    /// </summary>
    public static IEnumerator InitialPreload(PreloadComplete callback)
    {
        IResourceService resourceService = Cytera.Core.ServiceLocator.GetService<Cytera.Core.IResourceService>();

        List<MissionLocationPrototype> missionLocations = GameManager.DataManager.GetMissionLocations();
        foreach (MissionLocationPrototype loc in missionLocations)
        {
            if (string.CompareOrdinal("devastator", loc.id) == 0)
            {
                IEnumerator preloadIE = BlockingPreloadTexture(loc.image, "MissionImages", TextureResourceId.Size.Normal, resourceService);
                while (preloadIE.MoveNext())
                {
                    yield return preloadIE.Current;
                }
            }
            else
            {
                PreloadTexture(loc.image, "MissionImages", TextureResourceId.Size.Normal, resourceService);
            }
        }

        MissionOperationInstance op = GameManager.Player.MissionManager().FindOperation("ev1010");
        if (op != null && op.GetMasteryLevel() == 0)
        {
            //Preload the EndlessStarship on the first visit to the mission board
            ICoroutineService coserv = ServiceLocator.GetService<ICoroutineService>();
            // Handed to the coroutine service, so the callback below does not wait for the
            // blueprint.
            coserv.ProcessWork(PreloadBlueprint(resourceService, "EndlessStarship"));
        }

        if (callback != null)
        {
            callback();
        }
    }

    void FixedUpdate()
    {
        // While paused the state machine freezes, but an item already running can still finish and
        // update the state.
        if (paused) return;

        switch (state)
        {
            case State.NotInitialized: return;
            case State.Processing: return;
            case State.Waiting:
                // Waiting is the only state that advances; Processing lasts until PreloadDone or
                // PreloadFailed is called.
                if (Time.realtimeSinceStartup >= nextTime)
                {
                    QueueNextItem();
                }
                return;
        }
    }

    public void Pause() {paused = true;}
    public void Resume() {paused = false;}

    public void StartBackgroundPreloading(IResourceService service)
    {
        // With the experiment off, the component disables itself and nothing is queued.
        if (!ExperimentManager.BackgroundPreloadEnabled())
        {
            // Disable the component.
            this.enabled = false;
            return;
        }

        rsrcService = service;

        SchedulePreloads();

        // On first start nextTime is still zero, so the first item is queued on the next fixed
        // update.
        state = State.Waiting;
    }

    public void Reset()
    {
        paused = false;
        // Bumping the iteration orphans any entry still downloading, and its report will be
        // ignored. StartBackgroundPreloading must run again to refill the queue.
        iteration++;
        loadingList.Clear();
        state = State.NotInitialized;
        gameObject.SetActive(true);   // Reactivate if we were shutdown
    }

    public void PreloadDone(int iterationNumber, bool alreadyCached)
    {
        // A cached bundle costs nothing, so the next item may start at once; a real download adds
        // a 1.5 second gap.
        if (iterationNumber != iteration) return;
        nextTime = alreadyCached ? Time.realtimeSinceStartup : Time.realtimeSinceStartup + 1.5f;
        state = State.Waiting;
    }

    public void PreloadFailed(int iterationNumber, PreloadEntry node, bool requeue)
    {
        if (iterationNumber != iteration) return;
        // Only timed-out loads are requeued. The entry goes second, behind the current head, so
        // one other item runs before the retry; other errors drop it.
        if (requeue)
        {
            LinkedListNode<PreloadEntry> front = loadingList.First;
            if (front != null)
            {
                loadingList.AddAfter(front, node);
            }
            else
            {
                loadingList.AddFirst(node);
            }
        }
        nextTime = Time.realtimeSinceStartup + 1.5f;
        state = State.Waiting;
    }

    void ScheduleByMission(string missionId)
    {
        MissionOperationPrototype op = GameManager.DataManager.GetMissionOperation(missionId);
        ScheduleLevelPool(op.levelPool);
        ScheduleSquadPool(op.squadPool);
    }

    void ScheduleLevelPool(string poolName)
    {
        LevelPoolPrototype pool = GameManager.DataManager.GetLevelPool(poolName);

        // Keeps the Levels bundle nodes whose names appear in the mission's level pool.
        List<AbstractResourceNode> levels = rsrcService.GetResourceRoot().GetNodes(delegate(AbstractResourceNode n)
        {
            return n.Category == "Levels" && pool.levels.Contains(n.NodeName) && n is AbstractResourceBundleNode;
        });
        foreach (AbstractResourceNode node in levels)
        {
            loadingList.AddLast(new PreloadEntry(node as AbstractResourceBundleNode, iteration));
        }
    }

    void ScheduleSquadPool(string poolName)
    {
        // Collects each paper doll model once per pool, so squads that share a card model queue
        // its bundle only once here.
        HashSet<string> paperDolls = new HashSet<string>();
        SquadPoolPrototype pool = GameManager.DataManager.GetSquadPool(poolName);
        foreach (string squadName in pool.squads)
        {
            SquadPrototype squad = GameManager.DataManager.GetSquad(squadName);
            foreach (SquadCardPrototype card in squad.slots)
            {
                if (card == null) continue;

                CardPrototype proto = GameManager.DataManager.GetCard(card.id);
                if (!paperDolls.Contains(proto.paperDollModel))
                {
                    paperDolls.Add(proto.paperDollModel);
                    List<AbstractResourceNode> models = rsrcService.GetResourceRoot().GetNodes(delegate(AbstractResourceNode n)
                    {
                        return n.Category == "Paperdolls" && n.NodeName == proto.paperDollModel && n is AbstractResourceBundleNode;
                    });
                    foreach (AbstractResourceNode node in models)
                    {
                        loadingList.AddLast(new PreloadEntry(node as AbstractResourceBundleNode, iteration));
                    }
                }
            }
        }
    }

    void ScheduleByCategory(string category)
    {
        // Queues every bundle node in the category, including ones already queued by the mission
        // passes. Those are found cached later and finish without the delay.
        List<AbstractResourceNode> models = rsrcService.GetResourceRoot().GetNodes(delegate(AbstractResourceNode n)
        {
            return n.Category == category && n is AbstractResourceBundleNode;
        });
        foreach (AbstractResourceNode node in models)
        {
            loadingList.AddLast(new PreloadEntry(node as AbstractResourceBundleNode, iteration));
        }
    }

    /// <summary>
    /// Queue order is download order: Powers first, then the bundles needed by the three listed
    /// missions, then whole categories.
    /// </summary>
    void SchedulePreloads()
    {
        ScheduleByCategory("Powers");
        ScheduleByMission("ev1010");
        ScheduleByMission("ev1011");
        ScheduleByMission("ev1012");
        ScheduleByCategory("Blueprints");
        ScheduleByCategory("Levels");
        ScheduleByCategory("Furniture");
        ScheduleByCategory("Paperdolls");
    }

    void QueueNextItem()
    {
        // An empty queue disables the component, which stops the FixedUpdate calls until it is
        // enabled again.
        LinkedListNode<PreloadEntry> n = loadingList.First;
        if (n == null)
        {
            // Emptied the list stop being called every fixed update
            this.enabled = false;
            return;
        }
        // The state goes to Processing before the work starts, so FixedUpdate does not queue a
        // second item in the meantime.
        state = State.Processing;
        loadingList.RemoveFirst();
        ICoroutineService serv = ServiceLocator.GetService<ICoroutineService>();
        serv.ProcessWork(n.Value.PreloadIfNeeded(this));
    }

    /// <summary>
    /// Points the blueprint switch node at the bundle named blueprintName. It stops silently when
    /// there is no root, no switch node or no matching name. Otherwise, when preload is true, it
    /// reports full progress and runs the node's preload.
    /// </summary>
    public static IEnumerator SetCurrentBlueprint(IResourceService rsrcService, string blueprintName, bool preload = true)
    {
        if (rsrcService.GetResourceRoot() == null)
        {
            yield break;
        }

        SwitchNode<AssetBundleResourceNode> switchNode = rsrcService.GetResourceRoot().GetNode(new ResourceId("blueprintNode", "Blueprints")) as SwitchNode<AssetBundleResourceNode>;
        if (switchNode != null && switchNode.SetCurrentTarget(o => string.CompareOrdinal(o.NodeName, blueprintName) == 0))
        {
            if (preload)
            {
                BattleHelper.BattleEventManager.QueueEvent(new BattleLoadProgressEvent("BATTLE_LOADING_BLUEPRINT", 1, 1));
                IEnumerator preloadIE = switchNode.Preload(10000);
                while (preloadIE.MoveNext())
                {
                    yield return preloadIE.Current;
                }
            }
        }
    }

    private static IEnumerator PreloadBlueprint(IResourceService rsrcService, string blueprintName)
    {
        if (rsrcService.GetResourceRoot() == null)
        {
            yield break;
        }

        AbstractResourceNode blueprint = rsrcService.GetResourceRoot().GetNode(new ResourceId(blueprintName, "Blueprints"));
        if (blueprint != null)
        {
            IEnumerator preloadIE = blueprint.Preload(10);
            while (preloadIE.MoveNext())
            {
                yield return preloadIE.Current;
            } 
        }
    }

    /// <summary>
    /// Pairs one bundle node with the iteration it was queued in, so its reports can be discarded
    /// after a Reset.
    /// </summary>
    public class PreloadEntry
    {
        private AbstractResourceBundleNode node;
        private int iteration;

        public PreloadEntry(AbstractResourceBundleNode rNode, int iter)
        {
            node = rNode;
            iteration = iter;
        }

        public IEnumerator PreloadIfNeeded(PreloadManager manager)
        {
            // Each path ends by calling PreloadDone or PreloadFailed, which returns the manager to
            // Waiting.
            if (!node.IsBundleCached())
            {
                GameLog.Log("Preloading: " + node.NodeName, "RESOURCES");
                IEnumerator preloadIE = node.Preload(0);
                while (preloadIE.MoveNext())
                {
                    yield return preloadIE.Current;
                }
                // An empty WWWError after the preload counts as success; on failure, TimedOut
                // decides whether the entry is retried.
                if (string.IsNullOrEmpty(node.WWWError))
                {
                    GameLog.Log("Preloading done: " + node.NodeName, "RESOURCES");
                    manager.PreloadDone(iteration, false);
                    node.Cleanup(false, false);
                }
                else
                {
                    GameLog.Log("Preloading failed: " + node.NodeName, "RESOURCES");
                    manager.PreloadFailed(iteration,this, node.TimedOut);
                }
            }
            else
            {
                GameLog.Log("Already preloaded: " + node.NodeName, "RESOURCES");
                manager.PreloadDone(iteration,true);
            }
        }
    }

    private static IEnumerator BlockingPreloadTexture(string id, string category, TextureResourceId.Size size, IResourceService service)
    {
        // Set by both callbacks; the loop below yields one frame at a time until the load succeeds
        // or fails.
        bool done = false;
        service.LoadResource(new TextureResourceId(id, category, size, 10000),
            delegate(ResourceId aid, Texture2D rsrc)
            {
                done = true;
            },
            delegate(ResourceId aid, string errorMSG, bool timedOut, System.Exception ex)
            {
                done = true;
            }
        );

        while (!done)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Starts a texture load with no error callback and returns without waiting for it.
    /// </summary>
    private static void PreloadTexture(string id, string category, TextureResourceId.Size size, IResourceService service)
    {
        service.LoadResource(new TextureResourceId(id, category, size, 10),
                delegate(ResourceId aid, Texture2D rsrc)
                {
                }
            );
    }

    /// <summary>
    /// NotInitialized until StartBackgroundPreloading runs, Waiting between items, and Processing
    /// while an entry's coroutine runs.
    /// </summary>
    private enum State
    {
        NotInitialized,
        Waiting,
        Processing
    }
}
