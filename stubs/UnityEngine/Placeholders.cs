// Stand-in for Unity's scene and prefab deserialisation (engine internals, not Unity API): the scene and
// prefab files of the game are not here, so a component's serialized fields (public, or [SerializeField],
// including inherited ones; not static, readonly or [NonSerialized]) that are still null when it is added
// get blank values before its Awake:
// - GameObject: a new placeholder GameObject named after the field, a child of the component's object;
// - a component type: that component on such a new child (Transform/RectTransform: the child's transform);
// - a field whose name contains "Prefab": the same, but as an asset (not parented, not in the scene), since
//   a prefab reference points at an asset that is never awake nor updated itself;
// - Sprite and other asset types: a blank instance named after the field;
// - a type in EnginePlayer.SharedAssets: that one asset, whatever the field's name and depth;
// - string: ""; arrays and List<T>: empty ones; a [Serializable] class: a new instance whose own fields get
//   the same treatment; a [Serializable] struct: its fields get the same treatment.
// Termination rule: a placeholder object sits one level deeper than the object whose field it fills; none
// is made beyond EnginePlayer.PlaceholderDepth (default 3) levels below an object the code or the host
// created or that Instantiate made (such fields stay null until the object is cloned: the clone's null
// fields are filled anew); [Serializable] classes are filled at most 3 levels deep.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        private const int MaxClassNesting = 3;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static void Fill(Component component)
        {
            GameObject owner = component.gameObjectValue;
            FillFields(component, component.GetType(), owner, owner.placeholderDepth + 1, 0);
        }

        private static void FillFields(object target, Type type, GameObject owner, int depth, int nesting)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                try
                {
                    FillField(target, field, owner, depth, nesting);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Placeholder for field " + type.Name + "." + field.Name + " failed: " + e.Message);
                }
            }
        }

        private static void FillField(object target, FieldInfo field, GameObject owner, int depth, int nesting)
        {
            Type ft = field.FieldType;
            object value = field.GetValue(target);
            if (ft == typeof(string))
            {
                if (value == null)
                {
                    field.SetValue(target, "");
                }
            }
            else if (typeof(Object).IsAssignableFrom(ft))
            {
                if (value == null)
                {
                    Object placeholder = MakePlaceholder(ft, field.Name, owner, depth);
                    if ((object)placeholder != null)
                    {
                        field.SetValue(target, placeholder);
                    }
                }
            }
            else if (ft.IsArray)
            {
                if (value == null && ft.GetArrayRank() == 1)
                {
                    field.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                }
            }
            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (value == null)
                {
                    field.SetValue(target, Activator.CreateInstance(ft));
                }
            }
            else if (IsSerializableClass(ft))
            {
                if (nesting >= MaxClassNesting)
                {
                    return;
                }
                if (value == null)
                {
                    value = Activator.CreateInstance(ft, true);
                    field.SetValue(target, value);
                }
                FillFields(value, ft, owner, depth, nesting + 1);
            }
            else if (IsSerializableStruct(ft) && nesting < MaxClassNesting)
            {
                FillFields(value, ft, owner, depth, nesting + 1);
                field.SetValue(target, value);
            }
        }

        private static Object MakePlaceholder(Type type, string fieldName, GameObject owner, int depth)
        {
            Object shared;
            if (EnginePlayer.SharedAssets.TryGetValue(type, out shared))
            {
                return shared;
            }
            if (depth > EnginePlayer.PlaceholderDepth || type.IsAbstract || type.ContainsGenericParameters)
            {
                return null;
            }
            bool asset = fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            if (type == typeof(GameObject))
            {
                return NewPlaceholderObject(fieldName, owner, depth, asset);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
                {
                    return null;
                }
                bool isTransform = typeof(Transform).IsAssignableFrom(type);
                if (!isTransform && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    return null;
                }
                GameObject go = NewPlaceholderObject(fieldName, owner, depth, asset);
                return isTransform ? go.transform : go.AddComponent(type);
            }
            if (type == typeof(Object))
            {
                return null;
            }
            return NewAsset(type, fieldName);
        }

        internal static GameObject NewPlaceholderObject(string name, GameObject owner, int depth, bool asset)
        {
            GameObject go = new GameObject(name);
            go.isPlaceholder = true;
            go.placeholderDepth = depth;
            if (asset || (object)owner == null)
            {
                go.isAsset = true;
            }
            else
            {
                go.transform.SetParentInternal(owner.transform);
            }
            return go;
        }

        internal static Object NewAsset(Type type, string name)
        {
            if (type.IsAbstract)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && !IsEngineBase(t) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
                && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !IsSystemType(t)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        private static bool IsSerializableStruct(Type t)
        {
            return t.IsValueType && !t.IsPrimitive && !t.IsEnum && !t.ContainsGenericParameters
                && t.IsDefined(typeof(SerializableAttribute), false)
                && !IsSystemType(t);
        }

        private static bool IsSystemType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal);
        }
    }
}
