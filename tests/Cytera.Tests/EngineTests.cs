using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;
using Xunit;

namespace Cytera.Tests;

// The game has its own global Assert.
using Assert = Xunit.Assert;

/// <summary>The game's own MonoBehaviours run through the engine's frame loop.</summary>
public class EngineTests
{
    private static IEnumerator Work(List<string> log)
    {
        log.Add("start");
        yield return new WaitForSeconds(0.5f);
        log.Add("waited");
        yield return new WaitForSeconds(1f);
        log.Add("end");
    }

    /// <summary>The coroutine service on ServicesNode, as SetupServicesInitAction adds it.</summary>
    private static ICoroutineService NewCoroutineService(out GameObject node)
    {
        EngineLoop.Reset();
        node = new GameObject("ServicesNode");
        return node.AddComponent<CoroutineManager>();
    }

    [Fact]
    public void ProcessWorkWaitsOnWaitForSecondsAcrossFrames()
    {
        List<string> log = new List<string>();
        NewCoroutineService(out _).ProcessWork(Work(log));
        Assert.Equal(new[] { "start" }, log);

        EngineLoop.RunSeconds(0.4f);
        Assert.Equal(new[] { "start" }, log);
        EngineLoop.RunSeconds(0.2f);
        Assert.Equal(new[] { "start", "waited" }, log);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new[] { "start", "waited", "end" }, log);
    }

    [Fact]
    public void ProcessWorkStopsWhenItsObjectIsDestroyed()
    {
        List<string> log = new List<string>();
        NewCoroutineService(out GameObject node).ProcessWork(Work(log));

        Object.Destroy(node);
        EngineLoop.RunSeconds(2f);
        Assert.Equal(new[] { "start" }, log);
    }

    [Fact]
    public void SoundAutoCleanupDestroysItsObjectOnceTheSoundStops()
    {
        EngineLoop.Reset();
        GameObject silent = new GameObject("silent");
        silent.AddComponent<SoundAutoCleanup>();
        GameObject playing = new GameObject("playing");
        playing.AddComponent<SoundAutoCleanup>();
        playing.audio.clip = new AudioClip { length = 1f };
        playing.audio.Play();

        EngineLoop.Frame();
        Assert.True(silent == null);
        Assert.False(playing == null);

        EngineLoop.RunSeconds(1f);
        Assert.True(playing == null);
    }
}
