/*
 * Loads one or more level files through LevelLoaderPackage objects, numbering them from 1 in list
 * order, and waits for every load callback before play begins. Each loaded level's container is
 * hidden. Once all files have reported, LoadNextLevel takes the package with the lowest order,
 * destroys the previous level's container, shows the new one and queues its setup events. A failed
 * load queues a reset-to-main error event instead. Later calls to LoadNextLevel advance through
 * the remaining packages.
 */
using Cytera.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LoadedLevelScript : AbstractActivityScript
{
    private readonly List<string> _levelFileNames = new List<string>();
    private readonly List<LevelLoaderPackage> _levelPackages = new List<LevelLoaderPackage>();

    /// <summary>
    /// The level now being played; its container is destroyed when the next level is loaded.
    /// </summary>
    private LevelLoaderPackage currentPackage;
    private readonly int _missionMastery;

    public LoadedLevelScript(string levelFileName)
    {
        _levelFileNames.Add(levelFileName);
        _missionMastery = 0;
    }

    public LoadedLevelScript(List<string> levelFiles, int missionMastery)
    {
        _levelFileNames.AddRange(levelFiles);
        _missionMastery = missionMastery;
    }

    protected override void SetupLogic()
    {
        var order = 1;

        foreach (var filename in _levelFileNames)
        {
            // The order number keeps the file-list position, so LoadNextLevel can restore that
            // sequence however the callbacks arrive.
            var loader = new LevelLoaderPackage(filename, order, PackageLoaded);
            loader.Execute();
            order++;
        }
    }

    private void PackageLoaded(LevelLoaderPackage package)
    {
        if (package.Store.level.failedToLoad)
        {
            GameManager.EventManager.QueueEvent(new ResetToMainErrorEvent(GameManager.TextManager.GetText("RESOURCE_LOAD_TIMEOUT", true),
                "Timed out or error loading level contents: " + package.LevelFileName));
            return;
        }

        package.Store.levelContainer.SetActive(false);
        _levelPackages.Add(package);

        // A failed package is not added, so after a failure the count never reaches the file count
        // and no level starts from here.
        if (_levelPackages.Count == _levelFileNames.Count)
        {
            LoadNextLevel();
        }
    }

    public void LoadNextLevel()
    {
        // With two files, a third call finds the list empty and throws.
        if (!_levelPackages.Any())
        {
            throw new ApplicationException("[LoadedLevelScript] No levels to load!");
        }

        _levelsPassed++;
        ResetLevelData();

        if (currentPackage != null)
        {
            UnityEngine.Object.Destroy(currentPackage.Store.levelContainer);
        }

        _levelPackages.Sort((x, y) => x.Order.CompareTo(y.Order));
        currentPackage = _levelPackages[0];
        _levelPackages.RemoveAt(0);

        GameLog.Log("[LoadedLevelScript] Loading level file " + currentPackage.LevelFileName, "INSTRUCTIONS");
        BattleManager.Instance.PaperDollManager.CacheComplete = false;

        if (currentPackage.Level.failedToLoad)
        {
            GameManager.EventManager.QueueEvent(new ResetToMainErrorEvent(GameManager.TextManager.GetText("RESOURCE_LOAD_TIMEOUT", true),
                "Timed out or error loading level contents: " + currentPackage.LevelFileName));
            return;
        }

        currentPackage.Store.levelContainer.SetActive(true);

        // With two files, this is true for the first level and false for the second.
        var isMorePackages = _levelPackages.Any();

        activityEvents.Add(new SetupLevel(currentPackage.Level, this, isMorePackages, _missionMastery));
        activityEvents.Add(new ActivatePlayer());
        activityEvents.Add(new PrecachePaperDolls());

        BattleHelper.BattleEventManager.QueueEvent(new SceneLoadedEvent());
    }
}
