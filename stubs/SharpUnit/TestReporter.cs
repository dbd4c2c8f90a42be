// Stand-in for the SharpUnit library's TestReporter: reports each failure of a result, then its summary.
using System;

namespace SharpUnit
{
    public abstract class TestReporter
    {
        public TestResult Result { get; private set; }

        /// <summary>
        /// A null result (no tests ran) has no failures; the summary is still logged.
        /// </summary>
        public void LogResults(TestResult result)
        {
            Result = result;
            if (result != null)
            {
                foreach (Exception error in result.Failures)
                {
                    LogFailure(error);
                }
            }
            LogSummary();
        }

        protected abstract void LogSummary();

        protected abstract void LogFailure(Exception error);
    }
}
