// Stand-in for UnityEngine.GameObject (Unity engine): a named node with an active flag, a transform and
// components. Placeholder objects (made for unset serialized fields, by Resources.Load, or cloned from
// such) add a missing component on GetComponent<T>(), as the missing prefab would have held it. An asset
// object (Resources.Load, prefab fields) is not in the scene: not found, never awake, never updated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isPlaceholder;
        internal bool isAsset;
        internal int placeholderDepth;
        private readonly Transform transformValue;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, even outside a UI. In Unity a new GameObject
            // gets a plain Transform.
            this.transformValue = new RectTransform();
            this.transformValue.gameObjectValue = this;
            this.components.Add(this.transformValue);
            Lifecycle.RegisterGameObject(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return this.transformValue; }
        }

        public bool activeSelf
        {
            get { return this.activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (this.isDestroyed || !this.activeSelfValue)
                {
                    return false;
                }
                Transform parent = this.transformValue.parentValue;
                if ((object)parent == null)
                {
                    return !this.isAsset;
                }
                return parent.gameObjectValue.activeInHierarchy;
            }
        }

        internal bool IsAssetObject
        {
            get
            {
                Transform t = this.transformValue;
                while ((object)t.parentValue != null)
                {
                    t = t.parentValue;
                }
                return t.gameObjectValue.isAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (this.activeSelfValue == value || this.isDestroyed)
            {
                return;
            }
            this.activeSelfValue = value;
            Lifecycle.SyncSubtree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Asking for a Transform returns the object's existing one here. For a plain
            // Transform, Unity instead logs an error and returns null.
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return this.transformValue;
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if ((object)required.RequiredType != null && this.FindComponent(required.RequiredType) == null)
                {
                    this.AddComponent(required.RequiredType);
                }
            }
            // No [DisallowMultipleComponent] check is made here, so a second component of such a
            // type is added. Unity refuses it and returns null.
            Component component = (Component)Activator.CreateInstance(type, true);
            this.Attach(component);
            Object shared;
            if (EnginePlayer.SharedAssets.TryGetValue(type, out shared) && (object)shared == null)
            {
                EnginePlayer.SharedAssets[type] = component; // the shared asset being made: its own prefabs point at it too
            }
            Placeholders.Fill(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if ((object)behaviour != null)
            {
                Lifecycle.Sync(behaviour);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObjectValue = this;
            this.components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if ((object)behaviour != null)
            {
                Lifecycle.RegisterBehaviour(behaviour);
            }
        }

        private Component FindComponent(Type type)
        {
            foreach (Component c in this.components)
            {
                if (!c.isDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in this.components)
            {
                if (!c.isDestroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            Type type = typeof(T);
            if (this.isPlaceholder && !this.isDestroyed && typeof(Component).IsAssignableFrom(type)
                && !type.IsAbstract && !type.ContainsGenericParameters && !Placeholders.IsEngineBase(type))
            {
                return (T)(object)this.AddComponent(type);
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            return Lifecycle.FindGameObject(name);
        }
    }
}
