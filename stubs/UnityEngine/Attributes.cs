// Stand-in for UnityEngine's attributes (Unity engine): SerializeField (a private field that the
// placeholders fill), Header (inspector text) and RequireComponent (AddComponent adds the required
// component first).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type RequiredType;

        public RequireComponent(Type requiredComponent)
        {
            this.RequiredType = requiredComponent;
        }
    }
}
