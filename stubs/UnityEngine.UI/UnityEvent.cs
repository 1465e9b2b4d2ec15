// Stand-in for UnityEngine.Events.UnityEvent and UnityAction (Unity engine): a list of listeners that
// Invoke calls in the order they were added. A tap on a button is the call of its onClick.Invoke().
// Instantiate copies an event as a prefab's persistent listeners would be: a listener that is a method of
// an engine object is kept, re-bound to that object's clone when the object was cloned too; a static
// method is kept; a lambda or other closure (a runtime listener) is not copied.
// AddPersistentListener (not Unity API) stands for a persistent call with an Object argument, as a prefab sets one
// up in the inspector: the host's scene sets its calls up with it; Instantiate re-binds the method's object and
// the argument to their clones.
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

        public void AddPersistentListener<T>(Action<T> call, T argument) where T : Object
        {
            this.listeners.Add(new PersistentCall<T>(call, argument).Invoke);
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
                IPersistentCall persistentCall = target as IPersistentCall;
                if (persistentCall != null)
                {
                    copy.listeners.Add(persistentCall.CloneFor(remap));
                }
                else if (target == null)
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

        private interface IPersistentCall
        {
            UnityAction CloneFor(Func<object, object> remap);
        }

        private sealed class PersistentCall<T> : IPersistentCall where T : Object
        {
            private readonly Action<T> call;
            private readonly T argument;

            public PersistentCall(Action<T> call, T argument)
            {
                this.call = call;
                this.argument = argument;
            }

            public void Invoke()
            {
                this.call(this.argument);
            }

            public UnityAction CloneFor(Func<object, object> remap)
            {
                Action<T> mapped = (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), remap(this.call.Target), this.call.Method);
                return new PersistentCall<T>(mapped, (T)remap(this.argument)).Invoke;
            }
        }
    }
}
