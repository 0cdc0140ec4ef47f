// Stand-in for the Unity engine: the inspector attributes the scripts use.
using System;

namespace UnityEngine
{
    // Inspector heading only; no effect here.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
