// Stand-in for UnityEngine.Events.UnityEvent: the listeners a scene wires to a component's event.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// This stub offers only AddListener and Invoke; Unity's UnityEvent also has
        /// RemoveListener.
        /// </summary>
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in m_Listeners.ToArray()) a(); }
    }
}
