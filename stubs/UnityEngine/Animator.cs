// Stand-in for UnityEngine.Animator and AnimatorStateInfo (Unity engine): the animation controllers are not
// here, so an Animator has no states (HasState is false and the current state matches no name); integer
// parameters are stored as plain values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            this.integers[name] = value;
        }

        public bool HasState(int layerIndex, int stateID)
        {
            return false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name ?? "")
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name)
        {
            return false;
        }
    }
}
