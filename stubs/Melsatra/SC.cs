// Stand-in for Melsatra.SC (the maker's framework): the service container, a locator of one instance
// per registered type. Clear() is the stand-in's own, for tests that start clean.
using System;
using System.Collections.Generic;

namespace Melsatra
{
    public static class SC
    {
        private static readonly Dictionary<Type, object> Singletons = new Dictionary<Type, object>();

        /// <summary>Registers the instance under T; a later registration of T replaces it.</summary>
        public static void RegisterSingleton<T>(T instance)
        {
            Singletons[typeof(T)] = instance;
        }

        /// <summary>The instance registered under T; throws when none is.</summary>
        public static T Resolve<T>()
        {
            T instance;
            if (!TryResolve(out instance))
            {
                throw new InvalidOperationException("SC: nothing is registered as " + typeof(T).FullName);
            }

            return instance;
        }

        public static bool TryResolve<T>(out T instance)
        {
            object found;
            if (Singletons.TryGetValue(typeof(T), out found))
            {
                instance = (T)found;
                return true;
            }

            instance = default(T);
            return false;
        }

        /// <summary>Stand-in only: forgets every registration.</summary>
        public static void Clear()
        {
            Singletons.Clear();
        }
    }
}
