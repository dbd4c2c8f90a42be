// Stand-in for the SharpUnit library's TestResult: how many tests ran, and the failures.
using System;
using System.Collections.Generic;

namespace SharpUnit
{
    public class TestResult
    {
        private int _runCount;
        private List<Exception> _failures = new List<Exception>();

        public List<Exception> Failures
        {
            get { return _failures; }
        }

        public void TestStarted()
        {
            _runCount++;
        }

        public void TestFailed(Exception error)
        {
            _failures.Add(error);
        }

        public string GetSummary()
        {
            return _runCount + " run, " + _failures.Count + " failed";
        }
    }
}
