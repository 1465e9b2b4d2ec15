// Stand-in for UnityEngine.MonoBehaviour (Unity engine): the base of game scripts. The engine calls their
// message methods (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause,
// OnApplicationQuit) found by name, and runs their coroutines (Coroutines.cs).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakeCalled;
        internal bool onEnableCalled;
        internal bool startCalled;
        internal Lifecycle.MessageSet messages;
        internal List<Coroutine> coroutines;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return CoroutineScheduler.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            CoroutineScheduler.Stop(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            CoroutineScheduler.Stop(this, routine);
        }

        public void StopAllCoroutines()
        {
            CoroutineScheduler.StopAll(this);
        }
    }
}
