/*
 * Service contract for running an enumerator as a Unity coroutine and returning its handle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Cytera.Core
{
    public interface ICoroutineService : IService
    {
        Coroutine ProcessWork(IEnumerator iterationResult);
    }
}
