// Stand-in for UnityEngine.Resources (Unity engine): the game's resources are not here, so Load<T> gives a
// blank placeholder named after the last part of its path (the same object for the same path and type).
// A GameObject (or component) so loaded is an asset placeholder: not in the scene, not found by
// GameObject.Find, never awake; it adds missing components on GetComponent<T>() and Instantiate makes live
// copies of it. The host can use this for the prefabs it hands to the game. LoadAll finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).FullName + "|" + path;
            Object found;
            if (loaded.TryGetValue(key, out found) && !Object.IsNull(found))
            {
                return (T)found;
            }
            string name = path ?? "";
            int slash = name.LastIndexOf('/');
            if (slash >= 0)
            {
                name = name.Substring(slash + 1);
            }
            Type type = typeof(T);
            Object result;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Placeholders.NewPlaceholderObject(name, null, 0, true);
                result = type == typeof(GameObject) ? (Object)go : go.GetComponent<T>();
            }
            else
            {
                result = Placeholders.NewAsset(type, name);
            }
            if ((object)result != null)
            {
                loaded[key] = result;
            }
            return (T)result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return new T[0];
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        internal static void Reset()
        {
            loaded.Clear();
        }
    }
}
