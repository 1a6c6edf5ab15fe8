// Replacement of StrangeIoC's implementation (absent here): a mediator, added to its view's GameObject and injected
// (with the view) when the view registers; OnEnabled/OnDisabled follow the view, OnRemove runs when it is destroyed.
using UnityEngine;

namespace Assets.StrangeIoC.scripts.strange.extensions.mediation.impl
{
    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }

        public virtual void OnEnabled()
        {
        }

        public virtual void OnDisabled()
        {
        }
    }
}
