// Stand-in for the game engine's scripting API (UnityEngine.Events): UnityAction and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Runtime listeners only; Unity also has Inspector-set persistent ones.
    /// </summary>
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}
