// Stand-in for the Unity engine's scene and script life cycle (engine internals, not Unity API): the list
// of live GameObjects and MonoBehaviours, the message methods found by reflection (cached per type), the
// Awake/OnEnable/OnDisable state kept in step with active and enabled flags, the Start/Update/LateUpdate
// phases of a frame and the end-of-frame destruction. An exception thrown by a message is logged and the
// frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Behaviours are registered with a cached table of their message methods and join the Start,
    /// Update and LateUpdate lists only for the messages they declare. Sync brings Awake, OnEnable
    /// and OnDisable in line whenever the active or enabled state may have changed. Destroy only
    /// queues an object; ProcessDestroys drains the queue repeatedly, so a destroy requested from
    /// OnDisable or OnDestroy is handled in the same call, and only then drops destroyed entries
    /// from every list.
    /// </summary>
    internal static class Lifecycle
    {
        internal sealed class MessageSet
        {
            public MethodInfo Awake;
            public MethodInfo OnEnable;
            public MethodInfo OnDisable;
            public MethodInfo Start;
            public MethodInfo Update;
            public MethodInfo LateUpdate;
            public MethodInfo OnDestroy;
            public MethodInfo OnApplicationPause;
            public MethodInfo OnApplicationQuit;
        }

        private static readonly Dictionary<Type, MessageSet> messageCache = new Dictionary<Type, MessageSet>();
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> startList = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> updateList = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> lateUpdateList = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly object[] noArgs = new object[0];
        private static bool anyDestroyed;

        internal static void RegisterGameObject(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static void RegisterBehaviour(MonoBehaviour behaviour)
        {
            MessageSet set = GetMessages(behaviour.GetType());
            behaviour.messages = set;
            behaviours.Add(behaviour);
            if (set.Start != null)
            {
                startList.Add(behaviour);
            }
            if (set.Update != null)
            {
                updateList.Add(behaviour);
            }
            if (set.LateUpdate != null)
            {
                lateUpdateList.Add(behaviour);
            }
        }

        private static MessageSet GetMessages(Type type)
        {
            MessageSet set;
            if (!messageCache.TryGetValue(type, out set))
            {
                set = new MessageSet();
                set.Awake = FindMessage(type, "Awake", Type.EmptyTypes);
                set.OnEnable = FindMessage(type, "OnEnable", Type.EmptyTypes);
                set.OnDisable = FindMessage(type, "OnDisable", Type.EmptyTypes);
                set.Start = FindMessage(type, "Start", Type.EmptyTypes);
                set.Update = FindMessage(type, "Update", Type.EmptyTypes);
                set.LateUpdate = FindMessage(type, "LateUpdate", Type.EmptyTypes);
                set.OnDestroy = FindMessage(type, "OnDestroy", Type.EmptyTypes);
                set.OnApplicationPause = FindMessage(type, "OnApplicationPause", new Type[] { typeof(bool) });
                set.OnApplicationQuit = FindMessage(type, "OnApplicationQuit", Type.EmptyTypes);
                messageCache[type] = set;
            }
            return set;
        }

        private static MethodInfo FindMessage(Type type, string name, Type[] parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, flags, null, parameters, null);
                if (method != null && !method.ContainsGenericParameters)
                {
                    return method;
                }
            }
            return null;
        }

        internal static object Invoke(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(behaviour, args ?? noArgs);
            }
            catch (TargetInvocationException e)
            {
                EnginePlayer.LogException(e.InnerException ?? e);
            }
            return null;
        }

        private static void CallStart(MonoBehaviour behaviour)
        {
            behaviour.startCalled = true;
            IEnumerator routine = Invoke(behaviour, behaviour.messages.Start, null) as IEnumerator;
            if (routine != null && !behaviour.isDestroyed && behaviour.gameObjectValue.activeInHierarchy)
            {
                behaviour.StartCoroutine(routine);
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its GameObject's active state
        // and its enabled flag. Safe to call any number of times.
        internal static void Sync(MonoBehaviour behaviour)
        {
            if (behaviour.isDestroyed || (object)behaviour.gameObjectValue == null)
            {
                return;
            }
            GameObject go = behaviour.gameObjectValue;
            if (!behaviour.awakeCalled && go.activeInHierarchy)
            {
                behaviour.awakeCalled = true;
                if (behaviour.messages.Awake != null)
                {
                    Invoke(behaviour, behaviour.messages.Awake, null);
                }
            }
            if (behaviour.isDestroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            bool shouldBeEnabled = active && behaviour.enabledValue && behaviour.awakeCalled;
            if (shouldBeEnabled && !behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = true;
                if (behaviour.messages.OnEnable != null)
                {
                    Invoke(behaviour, behaviour.messages.OnEnable, null);
                }
            }
            else if (!shouldBeEnabled && behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = false;
                if (behaviour.messages.OnDisable != null)
                {
                    Invoke(behaviour, behaviour.messages.OnDisable, null);
                }
            }
            if (!go.activeInHierarchy)
            {
                CoroutineScheduler.StopAll(behaviour);
            }
        }

        internal static void SyncSubtree(GameObject root)
        {
            if ((object)root == null)
            {
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(root, subtree);
            foreach (GameObject go in subtree)
            {
                Component[] snapshot = go.components.ToArray();
                foreach (Component c in snapshot)
                {
                    MonoBehaviour behaviour = c as MonoBehaviour;
                    if ((object)behaviour != null)
                    {
                        Sync(behaviour);
                    }
                }
            }
        }

        internal static void CollectSubtree(GameObject root, List<GameObject> into)
        {
            into.Add(root);
            foreach (Transform child in root.transform.children.ToArray())
            {
                CollectSubtree(child.gameObjectValue, into);
            }
        }

        internal static void RunStarts()
        {
            if (startList.Count == 0)
            {
                return;
            }
            MonoBehaviour[] snapshot = startList.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.isDestroyed && !b.startCalled && b.onEnableCalled)
                {
                    CallStart(b);
                }
            }
            startList.RemoveAll(b => b.startCalled || b.isDestroyed);
        }

        internal static void RunUpdates()
        {
            RunPhase(updateList, true);
        }

        internal static void RunLateUpdates()
        {
            RunPhase(lateUpdateList, false);
        }

        private static void RunPhase(List<MonoBehaviour> list, bool update)
        {
            MonoBehaviour[] snapshot = list.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.isDestroyed || !b.onEnableCalled)
                {
                    continue;
                }
                if (!b.startCalled && b.messages.Start != null)
                {
                    CallStart(b);
                    if (b.isDestroyed || !b.onEnableCalled)
                    {
                        continue;
                    }
                }
                Invoke(b, update ? b.messages.Update : b.messages.LateUpdate, null);
            }
        }

        internal static void SendApplicationPause(bool pause)
        {
            object[] args = new object[] { pause };
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.messages.OnApplicationPause != null && IsAwakeAndActive(b))
                {
                    Invoke(b, b.messages.OnApplicationPause, args);
                }
            }
        }

        internal static void SendApplicationQuit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.messages.OnApplicationQuit != null && IsAwakeAndActive(b))
                {
                    Invoke(b, b.messages.OnApplicationQuit, null);
                }
            }
        }

        private static bool IsAwakeAndActive(MonoBehaviour b)
        {
            return !b.isDestroyed && b.awakeCalled && b.gameObjectValue.activeInHierarchy;
        }

        internal static void RequestDestroy(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted: destroy the GameObject instead.");
                return;
            }
            if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] snapshot = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in snapshot)
                {
                    DestroyNow(obj);
                }
            }
            if (anyDestroyed)
            {
                anyDestroyed = false;
                gameObjects.RemoveAll(g => g.isDestroyed);
                behaviours.RemoveAll(b => b.isDestroyed);
                startList.RemoveAll(b => b.isDestroyed);
                updateList.RemoveAll(b => b.isDestroyed);
                lateUpdateList.RemoveAll(b => b.isDestroyed);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj) || obj is Transform)
            {
                return;
            }
            anyDestroyed = true;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if ((object)go != null)
            {
                DestroyGameObject(go);
            }
            else if ((object)component != null)
            {
                DestroyComponent(component);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(root, subtree);
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b != null && !b.isDestroyed && b.onEnableCalled)
                    {
                        b.onEnableCalled = false;
                        if (b.messages.OnDisable != null)
                        {
                            Invoke(b, b.messages.OnDisable, null);
                        }
                    }
                }
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b != null && !b.isDestroyed)
                    {
                        CoroutineScheduler.StopAll(b);
                        if (b.awakeCalled && b.messages.OnDestroy != null)
                        {
                            Invoke(b, b.messages.OnDestroy, null);
                        }
                    }
                }
            }
            Transform parent = root.transform.parentValue;
            if ((object)parent != null)
            {
                parent.children.Remove(root.transform);
                root.transform.parentValue = null;
            }
            foreach (GameObject go in subtree)
            {
                go.isDestroyed = true;
                foreach (Component c in go.components)
                {
                    c.isDestroyed = true;
                }
            }
        }

        private static void DestroyComponent(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if ((object)b != null)
            {
                if (b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    if (b.messages.OnDisable != null)
                    {
                        Invoke(b, b.messages.OnDisable, null);
                    }
                }
                CoroutineScheduler.StopAll(b);
                if (b.awakeCalled && b.messages.OnDestroy != null)
                {
                    Invoke(b, b.messages.OnDestroy, null);
                }
            }
            component.isDestroyed = true;
            if ((object)component.gameObjectValue != null)
            {
                component.gameObjectValue.components.Remove(component);
            }
        }

        /// <summary>
        /// A name containing '/' is matched here as a plain name against each object's own name,
        /// whereas Unity's GameObject.Find reads it as a path through the hierarchy.
        /// </summary>
        internal static GameObject FindGameObject(string name)
        {
            foreach (GameObject go in gameObjects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in gameObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T)
                {
                    return (T)(Object)go;
                }
                foreach (Component c in go.components)
                {
                    T found = c as T;
                    if ((object)found != null && !c.isDestroyed)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        // Tests: forget every object at once, without sending any message.
        internal static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                go.isDestroyed = true;
                foreach (Component c in go.components)
                {
                    c.isDestroyed = true;
                }
            }
            gameObjects.Clear();
            behaviours.Clear();
            startList.Clear();
            updateList.Clear();
            lateUpdateList.Clear();
            pendingDestroy.Clear();
            anyDestroyed = false;
        }
    }
}
