// Stand-in for UnityEngine.Transform (Unity engine): the hierarchy (parent, children in sibling order) and
// the pose as plain stored values. World position is the parent's world position plus the local position
// (no rotation or scale of parents is applied); rotation is the stored local rotation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue = Vector3.zero;
        internal Vector3 localScaleValue = Vector3.one;
        internal Quaternion localRotationValue = Quaternion.identity;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return this.parentValue; }
            set { this.SetParent(value, true); }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        public Vector3 localPosition
        {
            get { return this.localPositionValue; }
            set { this.localPositionValue = value; }
        }

        public Vector3 localScale
        {
            get { return this.localScaleValue; }
            set { this.localScaleValue = value; }
        }

        public Quaternion localRotation
        {
            get { return this.localRotationValue; }
            set { this.localRotationValue = value; }
        }

        public Quaternion rotation
        {
            get { return this.localRotationValue; }
            set { this.localRotationValue = value; }
        }

        public Vector3 position
        {
            get
            {
                return (object)this.parentValue == null
                    ? this.localPositionValue
                    : this.parentValue.position + this.localPositionValue;
            }
            set
            {
                this.localPositionValue = (object)this.parentValue == null ? value : value - this.parentValue.position;
            }
        }

        public void SetParent(Transform parent)
        {
            this.SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(parent))
            {
                parent = null;
            }
            if (ReferenceEquals(parent, this.parentValue))
            {
                return;
            }
            if ((object)parent != null && parent.IsInHierarchyOf(this))
            {
                Debug.LogError("Transform.SetParent: '" + this.name + "' cannot be parented under itself or its child.");
                return;
            }
            Vector3 world = this.position;
            this.SetParentInternal(parent);
            if (worldPositionStays)
            {
                this.position = world;
            }
            Lifecycle.SyncSubtree(this.gameObjectValue);
        }

        internal void SetParentInternal(Transform parent)
        {
            if ((object)this.parentValue != null)
            {
                this.parentValue.children.Remove(this);
            }
            this.parentValue = parent;
            if ((object)parent != null)
            {
                parent.children.Add(this);
            }
        }

        private bool IsInHierarchyOf(Transform ancestor)
        {
            for (Transform t = this; (object)t != null; t = t.parentValue)
            {
                if (ReferenceEquals(t, ancestor))
                {
                    return true;
                }
            }
            return false;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= this.children.Count)
            {
                // Unity throws UnityException with this message, but this stub throws
                // ArgumentOutOfRangeException, so a catch written for UnityException will not
                // catch it.
                throw new System.ArgumentOutOfRangeException("index", "Transform child out of bounds");
            }
            return this.children[index];
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        found = child;
                        break;
                    }
                }
                if ((object)found == null)
                {
                    return null;
                }
                current = found;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)this.parentValue == null)
            {
                // Here a root transform stays where it is, whereas Unity reorders root objects
                // among the scene's roots.
                return;
            }
            List<Transform> siblings = this.parentValue.children;
            siblings.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > siblings.Count)
            {
                index = siblings.Count;
            }
            siblings.Insert(index, this);
        }

        public void SetAsLastSibling()
        {
            // For a root transform this does nothing in this stub, whereas Unity moves it to the
            // end of the scene's roots.
            if ((object)this.parentValue != null)
            {
                this.SetSiblingIndex(this.parentValue.children.Count);
            }
        }
    }
}
