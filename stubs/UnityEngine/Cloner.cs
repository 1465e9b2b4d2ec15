// Stand-in for Unity's Object.Instantiate (engine internals, not Unity API). A GameObject is cloned with all
// its children: the root is named "<name>(Clone)", every object keeps its active flag, placeholder flag and
// transform values, and gets components of the same types in the same order. Field values are then copied:
// every instance field declared on the component's class and its bases (public and private, the game's and
// the stand-ins', not readonly and not [NonSerialized]) whose value is data: null, a value or string, a
// UnityEngine.Object (remapped to its clone when it lies inside the cloned hierarchy, else kept as it is),
// an array or List<T> (a new one, elements remapped), a UnityEvent (see UnityEvent.cs) or a
// [Serializable] class (a new instance, its fields copied the same way). Other references (dictionaries,
// delegates, tweens, services...) are not copied: the clone keeps what its own constructor gave it, as
// Unity does for fields it does not serialize.
// A clone counts as made by code for the placeholder depth rule (its root at depth 0): serialized fields
// still null after the copy (left empty by that rule in the original) get placeholders, as for
// AddComponent. Awake/OnEnable then run on the clone, a scene object even when the original is an asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxClassNesting = 5;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static T Instantiate<T>(T original, Transform parent, bool hasPose, Vector3 position, Quaternion rotation) where T : Object
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            Component sourceComponent = original as Component;
            if ((object)sourceComponent != null)
            {
                sourceRoot = sourceComponent.gameObjectValue;
            }
            if ((object)sourceRoot == null)
            {
                return (T)CloneAsset(original);
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(sourceRoot, 0, map, pairs);
            root.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                Behaviour sourceBehaviour = pair.Key as Behaviour;
                if ((object)sourceBehaviour != null)
                {
                    ((Behaviour)pair.Value).enabledValue = sourceBehaviour.enabledValue;
                }
            }
            bool rootActive = root.activeSelfValue;
            root.activeSelfValue = false;
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                Placeholders.Fill(pair.Value);
            }
            root.activeSelfValue = rootActive;
            if (!Object.IsNull(parent))
            {
                root.transform.SetParentInternal(parent);
            }
            if (hasPose)
            {
                root.transform.position = position;
                root.transform.localRotation = rotation;
            }
            Lifecycle.SyncSubtree(root);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, int depth, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            copy.isPlaceholder = source.isPlaceholder;
            copy.placeholderDepth = depth;
            map[source] = copy;
            Transform st = source.transform;
            Transform ct = copy.transform;
            map[st] = ct;
            ct.localPositionValue = st.localPositionValue;
            ct.localScaleValue = st.localScaleValue;
            ct.localRotationValue = st.localRotationValue;
            RectTransform srt = st as RectTransform;
            RectTransform crt = ct as RectTransform;
            if ((object)srt != null && (object)crt != null)
            {
                crt.CopyRectValues(srt);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObjectValue.isDestroyed)
                {
                    continue;
                }
                GameObject childCopy = CloneTree(child.gameObjectValue, depth + 1, map, pairs);
                childCopy.transform.SetParentInternal(ct);
            }
            return copy;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, int nesting)
        {
            foreach (FieldInfo field in CopiedFields(type))
            {
                object value = field.GetValue(source);
                bool copied;
                object result = CopyValue(value, field.FieldType, map, nesting, out copied);
                if (copied)
                {
                    field.SetValue(target, result);
                }
            }
        }

        private static object CopyValue(object value, Type declared, Dictionary<object, object> map, int nesting, out bool copied)
        {
            copied = true;
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }
            Object unityObject = value as Object;
            if ((object)unityObject != null)
            {
                object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    bool ok;
                    object element = CopyValue(array.GetValue(i), type.GetElementType(), map, nesting, out ok);
                    newArray.SetValue(ok ? element : array.GetValue(i), i);
                }
                return newArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList newList = (IList)Activator.CreateInstance(type);
                Type elementType = type.GetGenericArguments()[0];
                foreach (object item in list)
                {
                    bool ok;
                    object element = CopyValue(item, elementType, map, nesting, out ok);
                    newList.Add(ok ? element : item);
                }
                return newList;
            }
            UnityEngine.Events.UnityEvent unityEvent = value as UnityEngine.Events.UnityEvent;
            if (unityEvent != null)
            {
                return unityEvent.CloneFor(o =>
                {
                    object mapped;
                    return map.TryGetValue(o, out mapped) ? mapped : o;
                });
            }
            if (Placeholders.IsSerializableClass(type) && nesting < MaxClassNesting)
            {
                object instance = Activator.CreateInstance(type, true);
                CopyFields(value, instance, type, map, nesting + 1);
                return instance;
            }
            copied = false;
            return null;
        }

        private static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && !Placeholders.IsEngineBase(t) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }
    }
}
