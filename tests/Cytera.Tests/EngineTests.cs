/*
 * Drives the game's coroutine and sound-cleanup components through the engine loop's simulated
 * frames and clock. The tests check that waits last in game time and that work ends when the
 * objects that hold it go away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Cytera.Tests;

// The game has its own global Assert.
using Assert = Xunit.Assert;

/// <summary>The game's own MonoBehaviours run through the engine's frame loop.</summary>
public class EngineTests
{
    /// <summary>
    /// Logs a step before, between and after two waits of 0.5 and 1 second, so the log shows how
    /// far game time has got.
    /// </summary>
    private static IEnumerator Work(List<string> log)
    {
        log.Add("start");
        yield return new WaitForSeconds(0.5f);
        log.Add("waited");
        yield return new WaitForSeconds(1f);
        log.Add("end");
    }

    /// <summary>The coroutine service on ServicesNode, as SetupServicesInitAction adds it, and one whose object goes.</summary>
    [Fact]
    public void ProcessWorkWaitsOnWaitForSecondsAcrossFramesAndStopsWhenItsObjectIsDestroyed()
    {
        EngineLoop.Reset();
        List<string> log = new List<string>();
        List<string> stopped = new List<string>();
        new GameObject("ServicesNode").AddComponent<CoroutineManager>().ProcessWork(Work(log));
        GameObject other = new GameObject("Other");
        other.AddComponent<CoroutineManager>().ProcessWork(Work(stopped));
        // The first step runs inside ProcessWork itself, before any frame has run.
        Assert.Equal(new[] { "start" }, log);

        // The other object is destroyed before any frame runs, so its coroutine never gets past
        // its first wait and its log stays at start.
        Object.Destroy(other);
        // 0.4 s is short of the 0.5 s wait, and 0.2 s more passes it; the final 1 s reaches the
        // second wait's end at 1.5 s in all.
        EngineLoop.RunSeconds(0.4f);
        Assert.Equal(new[] { "start" }, log);
        EngineLoop.RunSeconds(0.2f);
        Assert.Equal(new[] { "start", "waited" }, log);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new[] { "start", "waited", "end" }, log);
        Assert.Equal(new[] { "start" }, stopped);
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

        // One frame is enough for the silent object to go, while the playing one's one-second clip
        // keeps it until the clip has run.
        EngineLoop.Frame();
        Assert.True(silent == null);
        Assert.False(playing == null);

        EngineLoop.RunSeconds(1f);
        Assert.True(playing == null);
    }
}
