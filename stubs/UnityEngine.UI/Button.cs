// Stand-in for UnityEngine.UI.Button (Unity UI package, absent here): a Selectable whose onClick event runs its
// listeners when invoked. There is no pointer input on the UI here: a press is onClick.Invoke().
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }
    }
}
