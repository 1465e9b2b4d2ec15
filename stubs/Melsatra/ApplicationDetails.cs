// Stand-in for Melsatra.ApplicationDetails (the maker's framework): the settings of one build skin
// (version, cheat switch, skin name) and the static registry of them, keyed by ApplicationSkin.
// Clear() is the stand-in's own, for tests that start clean.
using System;
using System.Collections.Generic;

namespace Melsatra
{
    [Serializable]
    public class ApplicationDetails
    {
        private static readonly Dictionary<ApplicationSkin, ApplicationDetails> Registry = new Dictionary<ApplicationSkin, ApplicationDetails>();

        public string SkinName;

        public string ApplicationVersion;

        public bool EnableCheat;

        public static ApplicationSkin CurrentSkin { get; set; }

        /// <summary>The details added for CurrentSkin, or null when none were.</summary>
        public static ApplicationDetails CurrentDetails
        {
            get
            {
                ApplicationDetails details;
                Registry.TryGetValue(CurrentSkin, out details);
                return details;
            }
        }

        public static bool Has(ApplicationSkin skin)
        {
            return Registry.ContainsKey(skin);
        }

        public static void Add(ApplicationSkin skin, ApplicationDetails details)
        {
            Registry[skin] = details;
        }

        /// <summary>"1.2.3" as [1, 2, 3]; a part that is not a number counts 0; null or "" gives an empty list.</summary>
        public static IList<int> GetApplicationVersion(string version)
        {
            List<int> parts = new List<int>();
            if (string.IsNullOrEmpty(version))
            {
                return parts;
            }

            foreach (string part in version.Split('.'))
            {
                int number;
                int.TryParse(part.Trim(), out number);
                parts.Add(number);
            }

            return parts;
        }

        /// <summary>Stand-in only: forgets every added skin and resets CurrentSkin.</summary>
        public static void Clear()
        {
            Registry.Clear();
            CurrentSkin = default(ApplicationSkin);
        }
    }
}
