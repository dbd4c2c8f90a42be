using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;
using Xunit;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>The dependency chains that run the start-up and restart actions.</summary>
public class DependencyTests
{
    /// <summary>An action that notes when it runs and completes at once.</summary>
    private class Step : DependencyAction
    {
        private readonly string _id;
        private readonly List<string> _log;

        public Step(string id, List<string> log, params string[] dependencies)
        {
            _id = id;
            _log = log;
            foreach (string dependency in dependencies)
            {
                AddDependency(dependency);
            }
        }

        public override string ActionId => _id;

        public override void Execute()
        {
            _log.Add(_id);
            CompleteAction();
        }
    }

    [Fact]
    public void ChainRunsInDependencyOrderAndCompletesOnce()
    {
        EngineLoop.Reset();
        EventManager events = new GameObject("Events").AddComponent<EventManager>();
        List<string> log = new List<string>();
        int completions = 0;
        DependencyManager chain = new DependencyManager("TEST_CHAIN", events);
        chain.OnComplete = args => completions++;
        // Registered against their order: C needs B, B needs A.
        chain.RegisterAction(new Step("C", log, "B"));
        chain.RegisterAction(new Step("B", log, "A"));
        chain.RegisterAction(new Step("A", log));

        chain.StartActions();
        EngineLoop.RunFrames(10);

        Assert.Equal(new[] { "A", "B", "C" }, log);
        Assert.Equal(1, completions);
    }
}
