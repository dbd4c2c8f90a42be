using UnityEngine;
using System;
using System.Reflection;
using SharpUnit;

public class Unity3D_TestSuite : TestSuite
{
    public Unity3D_TestSuite()
        : base()
    {
        AddAllFromAssemblies();
    }

    /// <summary>
    /// Adds all test cases found in the assemblies.
    /// This method uses reflection to find any types that are
    /// (1) not Abstract and
    /// (2) inherit from TestCase
    /// </summary>
    public void AddAllFromAssemblies()
    {
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach( Assembly assy in assemblies )
        {
            // GetTypes throws if any type in the assembly fails to load, and that ends the whole
            // scan.
            Type[] types = assy.GetTypes();
            foreach( Type type in types )
            {
                if( (typeof(TestCase).IsAssignableFrom(type)) &&
                    (typeof(TestCase) != type) && 
                    (type.IsAbstract == false) )
                {
                    // Every concrete TestCase subclass needs a public parameterless constructor.
                    // This instance is used only to find the test methods, because AddAll creates
                    // a fresh instance for each test.
                    TestCase testcase = type.GetConstructor(Type.EmptyTypes).Invoke(new object[]{}) as TestCase;
                    AddAll( testcase );
                }
            }
        }
    }
}
