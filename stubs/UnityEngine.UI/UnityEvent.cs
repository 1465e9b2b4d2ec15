// Stand-in for UnityEngine.Events.UnityEvent and UnityAction (Unity engine): a list of listeners that
// Invoke calls in the order they were added. A tap on a button is the call of its onClick.Invoke().
// Instantiate copies an event as a prefab's persistent listeners would be: a listener that is a method of
// an engine object is kept, re-bound to that object's clone when the object was cloned too; a static
// method is kept; a lambda or other closure (a runtime listener) is not copied.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call != null)
            {
                this.listeners.Add(call);
            }
        }

        public void RemoveListener(UnityAction call)
        {
            this.listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            this.listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction listener in this.listeners.ToArray())
            {
                listener();
            }
        }

        internal UnityEvent CloneFor(Func<object, object> remap)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(this.GetType(), true);
            foreach (UnityAction listener in this.listeners)
            {
                object target = listener.Target;
                if (target == null)
                {
                    copy.listeners.Add(listener);
                }
                else if (target is Object)
                {
                    object mapped = remap(target);
                    copy.listeners.Add(ReferenceEquals(mapped, target)
                        ? listener
                        : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), mapped, listener.Method));
                }
            }
            return copy;
        }
    }
}
