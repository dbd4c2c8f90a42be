/*
 * Coroutine stub that never runs the enumerator it is given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Cytera.Core;


namespace Cytera.Core
{
	public class NullCoroutineService : ICoroutineService
	{
		public NullCoroutineService()
		{
		}

		public Coroutine ProcessWork(IEnumerator iterationResult)
	    {
	        // Callers receive no Coroutine handle, and the work never starts.
	        return null;
	    }
	}
}
