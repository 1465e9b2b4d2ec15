// Stand-in for UnityEngine.WWW (Unity engine): only its URL escaping is used (spaces become '+').
using System;

namespace UnityEngine
{
    public class WWW
    {
        public static string EscapeURL(string s)
        {
            return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        }
    }
}
