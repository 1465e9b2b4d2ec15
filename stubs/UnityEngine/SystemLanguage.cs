// Stand-in for UnityEngine.SystemLanguage (Unity engine): the languages the game tests for, with Unity's
// values. Application.systemLanguage answers English.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }
}
