/*
 * Writes test results to the Unity console. It logs a summary, or a warning when there is no
 * result, and logs each failure as an error.
 */
using System;
using UnityEngine;
using SharpUnit;

public class Unity3D_TestReporter : TestReporter
{
    #region Constructors

    public Unity3D_TestReporter()
    {
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Log the summary by writing directly to the console.
    /// </summary>
    protected override void LogSummary()
    {
        if( Result == null )
        {
            Debug.LogWarning( "No test results to report, did you add tests to the test suite?" );
            return;
        }

        Debug.Log( Result.GetSummary() );
    }

    protected override void LogFailure( Exception error )
    {
        if( error != null )
        {
            string description = string.Empty;
            // This is an exact type comparison, so only a TestException itself, not a subclass,
            // puts its Description before the exception text.
            if( typeof( TestException ) == error.GetType() )
            {
                TestException texception = error as TestException;
                description = texception.Description;
            }

            Debug.LogError( description + "\n" + error );
        }
    }
    #endregion
}
