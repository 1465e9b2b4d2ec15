// Stand-in for UnityEngine.Object (Unity engine): the base of every engine object. A destroyed object
// compares equal to null; Instantiate clones (see Cloner.cs); Destroy takes effect at the end of the frame.
using System;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        internal bool isDestroyed;

        public string name
        {
            get { return this.GetObjectName(); }
            set { this.SetObjectName(value); }
        }

        internal virtual string GetObjectName()
        {
            return this.objectName;
        }

        internal virtual void SetObjectName(string value)
        {
            this.objectName = value;
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.isDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return this.name + " (" + this.GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Instantiate(original, null, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Lifecycle.RequestDestroy(obj);
        }

        // Not called by the game: lets the host drop a placeholder at once while it builds the scene.
        public static void DestroyImmediate(Object obj)
        {
            Lifecycle.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // One scene that is never unloaded: nothing to do.
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Lifecycle.FindObjectOfType<T>();
        }
    }
}
