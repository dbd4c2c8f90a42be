// Stand-in for the SharpUnit library's TestCase: one test method of a test class, run by name.
using System;
using System.Reflection;

namespace SharpUnit
{
    public class TestCase
    {
        private string _testMethod;

        public void SetTestMethod(string method)
        {
            _testMethod = method;
        }

        /// <summary>
        /// Runs the test method and records it in the result, which is created when null. An
        /// exception the method throws counts as its failure.
        /// </summary>
        public TestResult Run(TestResult result)
        {
            if (result == null)
            {
                result = new TestResult();
            }
            result.TestStarted();
            try
            {
                GetType().GetMethod(_testMethod).Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                result.TestFailed(e.InnerException);
            }
            return result;
        }
    }
}
