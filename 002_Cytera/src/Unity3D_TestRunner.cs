/*
 * On Start, builds a suite from the test cases in all loaded assemblies, runs it starting from a
 * null result, and logs the outcome.
 */
using UnityEngine;
using SharpUnit;

public class Unity3D_TestRunner : MonoBehaviour
{
    void Start() 
    {
        Unity3D_TestSuite testsuite = new Unity3D_TestSuite();
        TestResult result = testsuite.Run(null);
        
        Unity3D_TestReporter reporter = new Unity3D_TestReporter();
        reporter.LogResults( result );
    }
}
