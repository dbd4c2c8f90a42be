/*
 * Lets code outside any component run coroutines by starting them on this component.
 */
using System.Collections;
using UnityEngine;

public class CoroutineManager : MonoBehaviour, Cytera.Core.ICoroutineService
{
	public Coroutine ProcessWork(IEnumerator iterationResult)
	{
		return StartCoroutine(iterationResult);
	}
}
