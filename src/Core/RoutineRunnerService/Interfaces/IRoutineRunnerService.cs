/*
 * Lets code outside a MonoBehaviour run Unity coroutines. A routine can be stopped by its
 * Coroutine handle or by its enumerator.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Core.RoutineRunnerService.Interfaces
{
    public interface IRoutineRunnerService
    {
        Coroutine StartCoroutine(IEnumerator routine);
        void StopCoroutine(Coroutine routine);
        void StopCoroutine(IEnumerator routine);
        void StopAllCoroutines();
    }
}
