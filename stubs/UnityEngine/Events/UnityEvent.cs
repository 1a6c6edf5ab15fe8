// Stand-in for UnityEngine.Events.UnityEvent and UnityAction (Unity engine, absent here): runtime listeners called
// in the order added; Invoke works on a copy, so listeners may add or remove listeners. A press is handled within a
// frame, as Unity's event system does: Invoke runs on the loop (PlayerLoop.RunOnLoop).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            PlayerLoop.RunOnLoop(() =>
            {
                foreach (UnityAction call in listeners.ToArray()) call();
            });
        }
    }
}
