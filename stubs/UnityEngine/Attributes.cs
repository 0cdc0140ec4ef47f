// Stand-in for the Unity engine: the inspector attributes the scripts use.
using System;

namespace UnityEngine
{
    // Makes a non-public field serialized (JsonUtility, Instantiate, scene references).
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    // Inspector heading only; no effect here.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
