// Stand-in for UnityEngine.KeyCode (Unity engine): the keys the game reads, with Unity's values.
// Escape is the Android back button.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha8 = 56,
        A = 97,
        C = 99,
        P = 112,
        R = 114,
        T = 116,
        Z = 122,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Home = 278,
        PageDown = 281,
        F8 = 289,
        F12 = 293,
        LeftShift = 304,
    }
}
