// Stand-in for UnityEngine.Input (Unity engine): a keyboard that the host or a test presses keys on.
// PressKey/ReleaseKey (stand-in API, not Unity's) take effect on the next frame: GetKeyDown/GetKeyUp are
// true during exactly that one frame, GetKey while the key is held (or went down this frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();

        public static void PressKey(KeyCode key)
        {
            if (held.Add(key))
            {
                pendingDown.Add(key);
            }
        }

        public static void ReleaseKey(KeyCode key)
        {
            if (held.Remove(key))
            {
                pendingUp.Add(key);
            }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key) || downThisFrame.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return downThisFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return upThisFrame.Contains(key);
        }

        internal static void BeginFrame()
        {
            downThisFrame.Clear();
            upThisFrame.Clear();
            downThisFrame.UnionWith(pendingDown);
            upThisFrame.UnionWith(pendingUp);
            pendingDown.Clear();
            pendingUp.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pendingDown.Clear();
            pendingUp.Clear();
            downThisFrame.Clear();
            upThisFrame.Clear();
        }
    }
}
