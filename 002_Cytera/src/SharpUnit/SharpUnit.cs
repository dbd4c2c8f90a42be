/*
 * Forms a small reflection-based unit test core. TestSuite scans a TestCase's public methods for
 * the UnitTest attribute and creates a fresh instance of the case for each marked method, telling
 * each instance which method to run. Run passes a single TestResult through every instance in the
 * order they were added. TestException keeps a stack frame captured when it is constructed, so
 * reporters can point at it.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;

namespace SharpUnit
{
    public class TestException : Exception
    {
        private string m_desc;
        private StackFrame m_frame;

        public TestException( string msg ) : base( msg )
        {
            // Frame 0 is this constructor and frame 1 its direct caller, so index 2 is the
            // caller's caller; when the trace has fewer than three frames, m_frame stays null.
            int frame = 2;
            StackTrace st = new StackTrace( true );
            if( st != null )
            {
                StackFrame sf = null;
                for( int i = 0; i < st.FrameCount; ++i )
                {
                    if( i == frame )
                    {
                        sf = st.GetFrame( i );
                        if( sf != null )
                        {
                            m_frame = sf;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The constructor leaves this null; it holds only what is assigned through the setter.
        /// </summary>
        public string Description
        {
            get { return m_desc; }
            set { m_desc = value; }
        }
        
        public StackFrame StackFrame
        {
            get { return m_frame; }
        }
    }

    public class TestSuite
    {

        #region Constructors

        public TestSuite()
        {
            m_tests = new List<TestCase>();
        }

        ~TestSuite()
        {
            m_tests = null;
        }

        #endregion
    
        #region Public Methods

        /// <summary>
        /// Add all unit tests given a TestCase object.
        /// </summary>
        public void AddAll( TestCase test )
        {
            if( test == null )
            {
                throw new Exception( "Invalid test case encountered." );
            }

            // Get all methods on object.
            Type t = test.GetType();
            // GetMethods returns public methods only, so a non-public method marked UnitTest is
            // never collected.
            MethodInfo[] methods = t.GetMethods();
            foreach( MethodInfo method in methods )
            {
                object[] customAttribs = method.GetCustomAttributes( typeof( UnitTest ), false );
                foreach( object attrib in customAttribs )
                {
                    Attribute attr = attrib as Attribute;
                    if( attr != null )
                    {
                        ConstructorInfo[] cinfo = t.GetConstructors();
                        if( 0 < cinfo.Length )
                        {
                            // The passed instance supplies only its type. Each test gets a new
                            // object from the first constructor, invoked with no arguments, so
                            // that constructor must be parameterless.
                            TestCase newTest = cinfo[0].Invoke( null ) as TestCase;
                            newTest.SetTestMethod( method.Name );
                            m_tests.Add( newTest );
                        }
                    }
                }
            }
        }

        public TestResult Run( TestResult result )
        {
            foreach( TestCase test in m_tests )
            {
                // Each test returns the result that the next test receives.
                result = test.Run( result );
            }
            return result;
        }
        #endregion

        #region Member Data

        private List<TestCase> m_tests;

        #endregion
    }

    /// <summary>
    /// An attribute to easily indicate that a method is a 
    /// unit test. This attribute does nothing within the
    /// framework, rather it is used to identify methods
    /// within a test case that should be run.
    /// </summary>
    [AttributeUsage( AttributeTargets.Method, AllowMultiple = false )]
    public class UnitTest : Attribute
    {
    }
}
