/*
 * Lets non-MonoBehaviour services run Unity coroutines by adding a RoutineRunnerBehaviour to the
 * context view GameObject and delegating to it. The coroutines live on that component, so they
 * stop if the GameObject is deactivated or destroyed.
 */
using System.Collections;
using UnityEngine;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.injector.api;
using Assets.StrangeIoC.scripts.strange.extensions.implicitBind;

namespace Assets.Core.RoutineRunnerService
{
    [Implements(typeof(Interfaces.IRoutineRunnerService), InjectionBindingScope.CROSS_CONTEXT)]
    public class Service : Interfaces.IRoutineRunnerService
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        private RoutineRunnerBehaviour behaviour;

        [PostConstruct]
        public void PostConstruct()
        {
            // The other methods need this to have run first, since behaviour is null before it.
            behaviour = ContextView.AddComponent<RoutineRunnerBehaviour>();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return behaviour.StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            behaviour.StopCoroutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            // Stops a routine only when given the same enumerator instance that was passed to
            // StartCoroutine.
            behaviour.StopCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            behaviour.StopAllCoroutines();
        }
    }

    /// <summary>
    /// Empty component whose purpose is to host the coroutines.
    /// </summary>
    public class RoutineRunnerBehaviour : MonoBehaviour
    {
    }
}
