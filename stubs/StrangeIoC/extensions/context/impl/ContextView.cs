// Replacement of StrangeIoC's implementation (absent here): the MonoBehaviour that holds a context; destroying it
// removes the context.
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using UnityEngine;

namespace Assets.StrangeIoC.scripts.strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour, IContextView
    {
        public IContext context { get; set; }

        private void OnDestroy()
        {
            if (context != null)
            {
                context.OnRemove();
            }
        }
    }
}
