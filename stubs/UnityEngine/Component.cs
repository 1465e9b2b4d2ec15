// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): a part of a GameObject;
// a Behaviour can be enabled and disabled (a MonoBehaviour then gets OnEnable/OnDisable).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject
        {
            get { return this.gameObjectValue; }
        }

        public Transform transform
        {
            get { return (object)this.gameObjectValue == null ? null : this.gameObjectValue.transform; }
        }

        public T GetComponent<T>()
        {
            return (object)this.gameObjectValue == null ? default(T) : this.gameObjectValue.GetComponent<T>();
        }

        internal override string GetObjectName()
        {
            return (object)this.gameObjectValue == null ? base.GetObjectName() : this.gameObjectValue.name;
        }

        internal override void SetObjectName(string value)
        {
            if ((object)this.gameObjectValue == null)
            {
                base.SetObjectName(value);
            }
            else
            {
                this.gameObjectValue.name = value;
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get
            {
                return this.enabledValue;
            }
            set
            {
                if (this.enabledValue == value)
                {
                    return;
                }
                this.enabledValue = value;
                // Only a MonoBehaviour is resynced for its enable and disable messages. Any other
                // Behaviour in this stub just keeps the flag, unlike Unity, where disabling a
                // built-in Behaviour also stops what it does.
                MonoBehaviour behaviour = this as MonoBehaviour;
                if ((object)behaviour != null)
                {
                    Lifecycle.Sync(behaviour);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return this.enabledValue && (object)this.gameObjectValue != null && this.gameObjectValue.activeInHierarchy; }
        }
    }
}
